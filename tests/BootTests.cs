using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void BootStopsAtTheSerialKeySceneWhileNoKeyIsAccepted()
	{
		Load(Scenes.BOOT);
		Host.Run(5);
		Assert.Equal(SceneManager.SERIAL_KEY_SCENE, Application.loadedLevelName);
	}
}
