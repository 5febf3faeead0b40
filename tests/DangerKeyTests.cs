// Hard mode keys (job 11): the level builder's HARD level has a key on the sleepwalker's path (x = 2)
// and the door beside it.
using UnityEngine;
using Xunit;

public class DangerKeyTests : DangerLevelTest
{
	static bool Visible(GameObject key) { return key.GetComponentInChildren<Renderer>().enabled; }

	[Fact]
	public void HardKeysDropInAndTheDoorOpensWhenAllAreTaken()
	{
		LoadLevel(true);
		GameObject key = GameObject.Find("Key"), door = GameObject.Find("Door");
		int? reported = null;
		Host.Frame();
		Key.KeyCountChanged += (sender, e) => reported = e.KeysLeft;
		Assert.Equal(1, Key.KeysLeft);
		Assert.False(Visible(key));
		Assert.True(door.activeSelf);

		// Four seconds in, the key appears high above its place and falls into it.
		Assert.True(RunUntil(() => Visible(key)));
		Assert.True(key.transform.position.y > 5f);
		Assert.True(RunUntil(() => key.transform.position.y == 0.5f, 3f));

		Assert.True(RunUntil(() => reported != null));
		Assert.Equal(0, reported);
		Assert.Equal(0, Key.KeysLeft);
		Assert.False(Visible(key));
		Assert.False(door.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PickedUpKeysComeBackWhenSheRespawnsAfterAFall()
	{
		// Past the key a wall turns her toward the floor's edge.
		LoadLevel(true, () => Wall(4f, 0f));
		GameObject key = GameObject.Find("Key"), door = GameObject.Find("Door");
		Assert.True(RunUntil(() => Key.KeysLeft == 0));
		Assert.False(door.activeSelf);

		Assert.True(RunUntil(() => SleepwalkerState.CurrentState == SleepwalkerState.State.Respawned));
		Assert.Equal(1, Key.KeysLeft);
		Assert.True(door.activeSelf);
		Assert.True(Visible(key));
		Assert.True(RunUntil(() => key.transform.position.y == 0.5f, 3f));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void KeysAreOnlyOnHard()
	{
		// A normal level holding the HARD level's key and door: the key goes and the door stands open.
		GameObject key = null, door = null;
		LoadLevel(false, () =>
		{
			door = Cell("Door", 3f, 1f, "SolidObject");
			door.AddComponent<DoorOpener>();
			key = Cell("Key", 2f, 0f);
			key.AddComponent<AudioSource>();
			GameObject container = new GameObject("Container");
			container.transform.SetParent(key.transform, false);
			new GameObject("Shadow", typeof(Renderer)).transform.SetParent(container.transform, false);
			container.transform.Find("Shadow").renderer.material = new Material(Shader.Find("Diffuse"));
			new GameObject("Model", typeof(Renderer)).transform.SetParent(container.transform, false);
			key.AddComponent<Key>();
		});
		Host.Run(2);
		Assert.True(key == null);
		Assert.Equal(0, Key.KeysLeft);
		Assert.False(door.activeSelf);
		Assert.Empty(Host.Exceptions);
	}
}
