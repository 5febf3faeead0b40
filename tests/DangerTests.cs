// Danger and death (job 9): the level scene from the scene builder, with what a level would add for
// the case in hand (a wall, a dog, a train) made in the test, as the level's scene would hold it.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class DangerLevelTest : GameTest
{
	protected static GameObject Sleepwalker { get { return GameObject.Find("Sleepwalker"); } }
	protected static EndSceneEntityMovement Movement { get { return Sleepwalker.GetComponent<EndSceneEntityMovement>(); } }

	/// <summary>Loads level one (normal or HARD) as in a fresh game, so with the intro flight; build makes
	/// the test's objects before the level's Start.</summary>
	protected static void LoadLevel(bool hard, Action build = null)
	{
		AutomaticCameraIntroMove.showRoundTrip = true;
		Load(SceneManager.Levels.Find(level => level.IsHard == hard).Scene);
		if (build != null)
			Host.Build(build);
	}

	/// <summary>Runs frames until done holds, for at most the given game seconds.</summary>
	protected static bool RunUntil(Func<bool> done, float seconds = 30f)
	{
		for (float end = Time.time + seconds; !done(); Host.Frame())
			if (Time.time > end)
				return false;
		return true;
	}

	/// <summary>An object standing on the floor of the cell (x, z), with a trigger filling the cell.</summary>
	protected static GameObject Cell(string name, float x, float z, string tag = "Untagged")
	{
		GameObject cell = new GameObject(name);
		cell.tag = tag;
		cell.transform.position = new Vector3(x, 0f, z);
		BoxCollider trigger = cell.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.center = new Vector3(0f, 0.5f, 0f);
		return cell;
	}

	protected static GameObject Wall(float x, float z) { return Cell("Wall", x, z, "SolidObject"); }

	protected static void AssertAt(float x, float z)
	{
		Vector3 p = Sleepwalker.transform.position;
		Assert.True(Mathf.Abs(p.x - x) < 0.05f && Mathf.Abs(p.z - z) < 0.05f, "sleepwalker at " + p);
	}
}

public class DangerTests : DangerLevelTest
{
	[Fact]
	public void WalkingTowardAFallSheIsInDangerFallsAndRespawns()
	{
		// A wall turns her right (toward -z) one cell before the floor's edge.
		LoadLevel(false, () => Wall(2f, 0f));
		SleepwalkerFootprints footprints = Sleepwalker.GetComponent<SleepwalkerFootprints>();
		GlobalLight light = GameObject.FindObjectOfType<GlobalLight>();
		AudioSource suspense = Camera.main.audio;
		bool? lastDanger = null;
		bool landed = false;
		footprints.DangerChanged += (sender, e) => lastDanger = e.InDanger;
		FallController.PlayAnimation += (sender, e) => landed |= e.AniToPlay == PlayBobAnimationEventArgs.AnimationType.Landing;

		Assert.True(RunUntil(() => lastDanger == true));
		Assert.Equal(Vector3.back, Movement.MoveDirection);
		Host.Frame();
		Assert.Equal(WorldState.SubState.OnTheWayToDestruction, WorldState.CurrentSubState);
		Assert.Equal(GlobalLight.LightState.Danger, light.State);
		Assert.True(footprints.Progress > 0f);
		Assert.True(suspense.isPlaying && suspense.volume > 0f);
		AudioSource dangerLoop = GameObject.Find("Music").GetComponents<AudioSource>()[1];
		Assert.Equal(1f, dangerLoop.volume);

		Assert.True(RunUntil(() => SleepwalkerState.CurrentState == SleepwalkerState.State.FallingToDeath));
		Assert.Equal("Suspense stop", suspense.clip.name);
		Assert.True(suspense.time > 0.1f);	// started once, it plays on while she falls
		Assert.True(RunUntil(() => SleepwalkerState.CurrentState == SleepwalkerState.State.Respawned));
		Assert.Equal(false, lastDanger);
		Assert.Equal(WorldState.State.ShortPause, WorldState.CurrentState);
		Assert.Equal(WorldState.SubState.None, WorldState.CurrentSubState);
		Assert.Equal(GlobalLight.LightState.Normal, light.State);
		Host.Frame();
		Assert.Equal(0f, dangerLoop.volume);

		// She drops onto her spawnpoint and walks again once the pause is over.
		Assert.True(RunUntil(() => SleepwalkerState.CurrentState == SleepwalkerState.State.Walking));
		Assert.Equal(WorldState.State.Playing, WorldState.CurrentState);
		AssertAt(0f, 0f);
		Assert.Equal(0.5f, Sleepwalker.transform.position.y, 1);
		Assert.True(landed);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData("Dog", "BobWakeUpDog")]
	[InlineData("Train", "BobTrainHitRight")]
	public void DogAndTrainDeathsEndInGameOverAndRetryReloadsTheLevel(string killer, string clip)
	{
		LoadLevel(false, () =>
		{
			if (killer == "Dog")
			{
				GameObject dog = new GameObject("Dog");
				dog.tag = "Dog";
				Cell("Detect", 2f, 0f).transform.parent = dog.transform;
				dog.GetComponentInChildren<BoxCollider>().gameObject.AddComponent<DogBobCollider>();
			}
			else
			{
				// Its trains run toward +z, so they come at her from her right.
				GameObject train = Cell("Train", 2f, 0f);
				train.transform.rotation = Quaternion.LookRotation(Vector3.forward);
				train.AddComponent<Train>();
			}
			Camera.main.transform.Find("bg_eye_open").gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 1f }, "Open");
			Camera.main.gameObject.AddComponent<DeathCamera>();
		});
		Bloom bloom = Camera.main.GetComponent<Bloom>();

		Assert.True(RunUntil(() => SleepwalkerState.CurrentState == SleepwalkerState.State.Dead));
		Assert.Equal(WorldState.State.Losing, WorldState.CurrentState);
		Host.Frame();
		Assert.True(GameObject.Find("bob-animated").animation.IsPlaying(clip));
		float deadAt = Time.time;

		Assert.True(RunUntil(() => WorldState.CurrentState == WorldState.State.GameOver));
		Assert.InRange(Time.time - deadAt, 2.9f, 3.2f);
		Assert.Equal(1.6f, bloom.bloomIntensity, 2);
		Host.Frame();
		Transform layout = GameObject.Find("Ingame Menu").transform.Find("Bar/Horizontal Layout");
		Assert.True(layout.gameObject.activeInHierarchy);
		Transform retry = layout.Find("Retry Button");
		Assert.NotNull(layout.Find("Main Menu Button"));

		GameObject deadSleepwalker = Sleepwalker;
		retry.GetComponent<Button>().onClick.Invoke();
		Host.Run(2);
		Assert.Equal(SceneManager.Levels[0].Scene, Application.loadedLevelName);
		Assert.NotSame(deadSleepwalker, Sleepwalker);
		Assert.NotEqual(WorldState.State.GameOver, WorldState.CurrentState);
		Assert.Empty(Host.Exceptions);
	}
}
