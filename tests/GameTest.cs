// Base of the tests: every test starts on a fresh engine stand-in, with the game's scenes installed
// as the start example installs them. The engine is static, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	protected GameTest()
	{
		Host.Reset();
		Debug.LogToConsole = false;
		Application.SetPersistentDataPath(DataPath);
		Scenes.Install();
		Clean();
	}

	public void Dispose()
	{
		Clean();
		Host.Reset();
	}

	/// <summary>The game's settings statics at their defaults and an empty configuration, before and after.</summary>
	static void Clean()
	{
		GlobalVariables.isAndroidTV = false;
		ControllerHandler.useVirtualJoystick = false;
		AudioManager.active = true;
		AudioListener.volume = 1f;
		PersistenceManager.Configuration.DeleteAll();
	}

	/// <summary>Loads a scene as the game does and runs its first frame.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Host.Frame();
	}

	/// <summary>A click (or tap) at a screen point, y up, released on the next frame.</summary>
	protected static void Click(float x, float y)
	{
		Input.SetMousePosition(new Vector3(x, y, 0f));
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.SetMouseButton(0, false);
		Host.Frame();
	}

	/// <summary>Presses a key for one frame.</summary>
	protected static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.Frame();
		Input.SetKey(key, false);
		Host.Frame();
	}
}
