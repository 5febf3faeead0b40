// The engine's part of loading a scene: the scenes are not written, so each is built here from code,
// with the game's own components, when Application.LoadLevel asks for it.
using System.Collections.Generic;
using InControl;
using UnityEngine;

public static partial class Scenes
{
	public const string BOOT = "Boot";
	public const string INIT_ACHIEVEMENTS = "Init Achievements";

	/// <summary>
	/// Registers the game's scenes in build order and this builder with the engine.
	/// </summary>
	public static void Install()
	{
		Host.SceneNames = new List<string> { BOOT, INIT_ACHIEVEMENTS, SceneManager.SERIAL_KEY_SCENE, SceneManager.MENU_SCENE,
			SceneManager.LOADING_SCENE, SceneManager.CREDITS_SCENE };
		foreach (SceneManager.Level level in SceneManager.Levels)
			Host.SceneNames.Add(level.Scene);
		Host.SceneBuilder = Build;
	}

	static void Build(string name)
	{
		if (Object.FindObjectOfType<ControllerHandler>() == null) BuildInput();
		switch (name)
		{
			case BOOT: new GameObject("Init", typeof(InitializeGame)); break;
			case INIT_ACHIEVEMENTS: new GameObject("Init", typeof(InitAchievements)); break;
			case SceneManager.SERIAL_KEY_SCENE: break; // the serial-key entry is not part of this build: nothing accepts a key
			case SceneManager.MENU_SCENE: BuildMainMenu(); break;
			case SceneManager.LOADING_SCENE: BuildLoadingScreen(); break;
			case SceneManager.CREDITS_SCENE: BuildCredits(); break;
			default: BuildLevel(SceneManager.Levels.Find(level => level.Scene == name)); break;
		}
	}

	/// <summary>
	/// The input object the game's first scene holds (ControllerHandler keeps it across loads), with the
	/// on-screen joystick prefab it shows when the virtual controller is chosen.
	/// </summary>
	static void BuildInput()
	{
		GameObject joystick = Host.Prefab("Virtual Joystick");
		joystick.AddComponent<UMJDemo_Joystick>();
		GameObject input = new GameObject("InControl", typeof(InControlManager), typeof(ControllerHandler));
		input.GetComponent<ControllerHandler>().virtualJoystickPrefab = joystick;
	}
}
