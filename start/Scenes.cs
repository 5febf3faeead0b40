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
	/// Registers the game's scenes in build order and this builder with the engine, and gives the engine the
	/// project's settings (input buttons, layers, quality levels) and the prefabs its Resources folder holds.
	/// </summary>
	public static void Install()
	{
		Host.SceneNames = new List<string> { BOOT, INIT_ACHIEVEMENTS, SceneManager.SERIAL_KEY_SCENE, SceneManager.MENU_SCENE,
			SceneManager.LOADING_SCENE, SceneManager.CREDITS_SCENE, CUTSCENE, MOVIE };
		foreach (SceneManager.Level level in SceneManager.Levels)
			Host.SceneNames.Add(level.Scene);
		Host.SceneBuilder = Build;
		Input.MapButton("Mouse Move", KeyCode.Mouse0);
		Input.MapButton("Skip", KeyCode.Mouse0);
		LayerMask.SetLayerNames("Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Solid Object");
		QualitySettings.SetLevels(new[] { "AndroidAAX0", "AndroidAAX2", "AndroidAAX4", "AndroidAAX8" }, new[] { 0, 2, 4, 8 });
		Resources.Register("Managers/SubtitleManager", SubtitleManagerPrefab());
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
			case CUTSCENE: BuildCutscene(); break;
			case MOVIE: BuildMovie(); break;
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
		Object.DontDestroyOnLoad(input);
	}

	/// <summary>
	/// The subtitle manager SubtitleManager loads from Resources: a top layout of two rows, a center one of one.
	/// </summary>
	static GameObject SubtitleManagerPrefab()
	{
		GameObject prefab = Host.Prefab("SubtitleManager");
		Host.Build(() =>
		{
			prefab.AddComponent<SubtitleManager>();
			SubtitleLayout(prefab, "TopSubtitleLayout", 2, 0.8f);
			SubtitleLayout(prefab, "CenterSubtitleLayout", 1, 0.4f);
		});
		return prefab;
	}

	static void SubtitleLayout(GameObject manager, string name, int rows, float bottom)
	{
		GameObject layout = new GameObject(name, typeof(RectTransform));
		layout.transform.SetParent(manager.transform, false);
		RectTransform area = (RectTransform)layout.transform;
		area.anchorMin = new Vector2(0f, bottom);
		area.anchorMax = new Vector2(1f, bottom + 0.2f);
		area.sizeDelta = Vector2.zero;
		for (int i = 0; i < rows; i++)
		{
			GameObject row = new GameObject("Row" + i);
			row.transform.SetParent(layout.transform, false);
			row.AddComponent<SubtitleRenderer>();
		}
	}
}
