// Stand-in for the UnityEngine.Assertions namespace (the Unity engine is not available here). The game
// imports the namespace (OptionsButton) but calls none of its members.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
