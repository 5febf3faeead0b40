using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	static readonly SceneManager.Level LevelOne = SceneManager.Levels[0];

	/// <summary>Runs frames until done holds, failing after the given seconds of play.</summary>
	static void RunUntil(Func<bool> done, float seconds, string what)
	{
		for (float end = Time.realtimeSinceStartup + seconds; !done(); Host.Frame())
			Assert.True(Time.realtimeSinceStartup < end, "timed out waiting for " + what);
	}

	static GameObject Sleepwalker { get { return GameObject.Find("Sleepwalker"); } }

	[Fact]
	public void LevelOnePlaysFromTheLoadingScreenToTheWinAndLoadsTheNextLevel()
	{
		AutomaticCameraIntroMove.showRoundTrip = true; // a fresh game shows the intro flight once
		SceneManager.Instance.LoadLevel(LevelOne);
		Host.Frame();
		Assert.Equal(SceneManager.LOADING_SCENE, Application.loadedLevelName);
		RunUntil(() => Application.loadedLevelName == LevelOne.Scene, 5f, "level one");
		Host.Frame();
		Color ambient = RenderSettings.ambientLight;

		// FadeIn gives way to the intro at once; the camera flies from the bed to the sleepwalker. The HUD waits for play.
		Assert.Equal(WorldState.State.Intro, WorldState.CurrentState);
		Assert.Null(GameObject.Find("Pause Button"));
		Transform camera = Camera.main.transform;
		Vector3 flightEnd = GameObject.Find("CameraPathNode 2").transform.position;
		Assert.NotEqual(flightEnd, camera.position);
		RunUntil(() => WorldState.CurrentState == WorldState.State.PrePlay, 10f, "PrePlay");
		Assert.Equal(flightEnd, camera.position);

		// Level one drops the player onto the spawnpoint from above; then the sleepwalker pauses.
		Vector3 spawn = PlayerSpawnpoint.Instance.transform.position;
		Transform player = GameObject.FindWithTag("Player").transform;
		float highest = 0f;
		RunUntil(() => { highest = Mathf.Max(highest, player.position.y); return WorldState.CurrentState == WorldState.State.ShortPause; }, 5f, "the landing");
		Assert.True(highest > spawn.y + 5f);
		Assert.Equal(spawn, player.position);
		Assert.Equal(SleepwalkerState.State.Idle, SleepwalkerState.CurrentState);
		Vector3 start = Sleepwalker.transform.position;
		Host.RunSeconds(1.5f);
		Assert.Equal(WorldState.State.ShortPause, WorldState.CurrentState);
		Assert.Equal(start, Sleepwalker.transform.position);

		// She walks toward the bed; its GoalTrigger wins the level and the next-level menu opens.
		RunUntil(() => WorldState.CurrentState == WorldState.State.Playing, 1f, "Playing");
		RunUntil(() => WorldState.CurrentState == WorldState.State.YouWin, 5f, "YouWin");
		Assert.InRange(Sleepwalker.transform.position.x, 4f, 5f);
		Host.Frame();
		GameObject next = GameObject.Find("Next Level Button");
		Assert.Equal("Horizontal Layout", next.transform.parent.name);
		RunUntil(() => PlayerState.CurrentState == PlayerState.State.Despawning, 3f, "the player's jump onto the bed");
		RunUntil(() => WorldState.CurrentState == WorldState.State.Outro, 3f, "Outro");
		Host.RunSeconds(5f);
		Assert.InRange(Sleepwalker.transform.position.x, 4f, 5.5f);	// she stays in her bed
		Assert.InRange(Sleepwalker.transform.position.y, 0f, 1f);

		next.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(WorldState.State.FadeOut, WorldState.CurrentState);
		RunUntil(() => Application.loadedLevelName == SceneManager.LOADING_SCENE, 2f, "the loading screen");
		RunUntil(() => Application.loadedLevelName == SceneManager.Levels[1].Scene, 5f, "level two");
		Host.Frame();
		Assert.Equal(WorldState.State.PrePlay, WorldState.CurrentState);
		Assert.Equal(ambient, RenderSettings.ambientLight);	// each scene starts in its own light
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(1, "W1 03 - Trampoline intro")]
	[InlineData(11, SceneManager.CREDITS_SCENE)]
	[InlineData(12 + 2, "W2 01 - Glove intro HARD")]
	[InlineData(12 + 11, SceneManager.CREDITS_SCENE)]
	public void AWonLevelLeadsToTheNextOfItsDifficultyAndTheLastToTheCredits(int level, string next)
	{
		Load(SceneManager.Levels[level].Scene);
		Host.Frame();
		WorldState.SetState(WorldState.State.FadeOut);
		RunUntil(() => Application.loadedLevelName == SceneManager.LOADING_SCENE, 2f, "the loading screen");
		RunUntil(() => Application.loadedLevelName == next, 5f, next);
	}
}
