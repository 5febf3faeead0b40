// A level scene, built from code as the engine would load it.
using UnityEngine;

public static partial class Scenes
{
	static void BuildLoadingScreen() { new GameObject("Loading", typeof(LoadNextLevel)); }

	static void BuildLevel(SceneManager.Level level) { new GameObject("Level " + level); }
}
