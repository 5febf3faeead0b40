// Player, camera, pause and HUD tests play a level loaded by name, from its start until the player may
// move. They start from an empty configuration and the settings statics at their defaults, and leave them so.
using System;
using InControl;
using UnityEngine;
using Xunit;

public abstract class PlayTest : GameTest
{
	protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	protected static InputDevice Pad { get { return InputManager.ActiveDevice; } }

	/// <summary>
	/// Loads the level by name and runs it, skipping the intro, until the player may move; then holds the
	/// sleepwalker (the short pause she takes when the player lands) so that the level does not end meanwhile.
	/// </summary>
	protected static void Play(int level = 0)
	{
		Load(SceneManager.Levels[level].Scene);
		Host.Frame();
		for (int i = 0; i < 3600 && WorldState.CurrentState != WorldState.State.Playing; i++)
		{
			Input.SetButton("Skip", i % 2 == 0 && (WorldState.CurrentState == WorldState.State.Intro || WorldState.CurrentState == WorldState.State.EarlyTutorial));
			Host.Frame();
		}
		Input.SetButton("Skip", false);
		Assert.Equal(WorldState.State.Playing, WorldState.CurrentState);
		SleepwalkerState.SetPause(30f);
		Host.Frame();
	}

	/// <summary>Has the scene builder also make what a test needs that the level does not hold.</summary>
	protected static void AlsoBuild(Action build)
	{
		Action<string> scene = Host.SceneBuilder;
		Host.SceneBuilder = name => { scene(name); build(); };
	}

	/// <summary>Pushes the pad's left stick for a while, then lets it go and lets the player stop.</summary>
	protected static void Stick(float x, float y, float seconds)
	{
		Pad.Direction.SetValue(x, y);
		Host.RunSeconds(seconds);
		Pad.Direction.SetValue(0f, 0f);
		Host.RunSeconds(0.2f);
	}

	/// <summary>Presses a pad button for one frame, then lets the game run a while.</summary>
	protected static void Tap(InputControl button, float wait)
	{
		button.SetValue(1f);
		Host.Frame();
		button.SetValue(0f);
		Host.RunSeconds(wait);
	}

	/// <summary>A touch on the screen point of a world position, lifted on the next frame.</summary>
	protected static void Touch(Vector3 world)
	{
		Vector2 p = Camera.main.WorldToScreenPoint(world);
		Input.SetTouches(new Touch(0, p, TouchPhase.Began));
		Host.Frame();
		Input.SetTouches(new Touch(0, p, TouchPhase.Ended));
		Host.Frame();
		Input.SetTouches();
		Host.Frame();
	}

	/// <summary>A solid object (a carriable one when tagged "Apple" or "Fish") at a position.</summary>
	protected static GameObject Box(string tag, Vector3 position)
	{
		GameObject box = new GameObject(tag, typeof(BoxCollider));
		box.tag = tag;
		box.layer = LayerMask.NameToLayer("Solid Object");
		box.GetComponent<BoxCollider>().size = Vector3.one * 0.6f;
		box.transform.position = position;
		return box;
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}
}
