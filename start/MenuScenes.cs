// The menu scenes, built from code as the engine would load them.
using UnityEngine;

public static partial class Scenes
{
	static void BuildMainMenu() { new GameObject("Menu", typeof(MainMenuGUI)); }

	static void BuildCredits() { new GameObject("Credits", typeof(Credits3D)); }
}
