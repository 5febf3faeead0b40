using UnityEngine;
using Xunit;

public class BootTests : MenuTest
{
	[Theory]
	[InlineData(false, true, 4)]
	[InlineData(true, false, 1)]
	public void BootAppliesTheStoredSettingsAndStopsAtTheSerialKeyScene(bool audio, bool virtualController, int uiMode)
	{
		PersistenceManager.Configuration.SetBool(InitializeGame.AUDIO_KEY, audio);
		PersistenceManager.Configuration.SetBool(InitializeGame.VIRTUAL_CONTROLLER_KEY, virtualController);
		AndroidJavaObject.DeviceUiModeType = uiMode;
		Load(Scenes.BOOT);
		Host.Run(5);
		Assert.Equal(audio, AudioManager.active);
		Assert.Equal(audio ? 1f : 0f, AudioListener.volume);
		Assert.Equal(virtualController, ControllerHandler.useVirtualJoystick);
		// Only UI mode 4 counts as Android TV.
		Assert.Equal(uiMode == 4, GlobalVariables.isAndroidTV);
		// Sign-in passes because Social.SignInAccepted starts true.
		Assert.True(Social.localUser.authenticated);
		Assert.NotNull(Object.FindObjectOfType<QualityManager>());
		Assert.Equal(SceneManager.SERIAL_KEY_SCENE, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void InitAchievementsConnectsAndLoadsTheMenu()
	{
		Load(Scenes.INIT_ACHIEVEMENTS);
		Host.Run(5);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(SceneManager.MENU_SCENE, Application.loadedLevelName);
		Assert.Empty(Object.FindObjectsOfType<UMJDemo_Joystick>());	// the first scene's input object is kept, its stick hidden
		Assert.Empty(Host.Exceptions);
	}
}
