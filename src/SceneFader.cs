using UnityEngine;

/// <summary>
/// Covers the screen in black and clears it as a level starts, and darkens it again as the level
/// ends; sits on the main camera's child "SceneFade". It moves the level on where nothing else does:
/// from FadeIn to Intro at once, so the intro camera flight (AutomaticCameraIntroMove ends it for
/// good in any state but Overworld and Intro) runs while the picture clears; from YouWin to Outro
/// once the player has jumped onto the bed; and after FadeOut, once the screen is black, to the
/// scene that load names.
/// </summary>
public class SceneFader : MonoBehaviour {
	public enum Load {
		LoadingScreen,
		Menu,
		Credits,
	}

	public Load load;
	public float fadeTime = 1f;
	public Color color = Color.black;

	private float opacity = 1f;
	private bool loading;
	private Texture2D texture;

	void Start() {
		texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, Color.white);
		texture.Apply();
		Update();
	}

	void Update() {
		switch (WorldState.CurrentState) {
		case WorldState.State.FadeIn:
			WorldState.SetState(WorldState.State.Intro);
			break;
		case WorldState.State.YouWin:
			if (PlayerDespawned()) {
				WorldState.SetState(WorldState.State.Outro);
			}
			break;
		}

		bool fadingOut = WorldState.CurrentState == WorldState.State.FadeOut;
		opacity = Mathf.MoveTowards(opacity, fadingOut ? 1f : 0f, Time.deltaTime / fadeTime);
		if (fadingOut && opacity == 1f && !loading) {
			loading = true;
			LoadScene();
		}
	}

	private static bool PlayerDespawned() {
		PlayerDespawnController despawn = FindObjectOfType<PlayerDespawnController>();
		EndScenePlayerDespawnController endSceneDespawn = FindObjectOfType<EndScenePlayerDespawnController>();
		return (despawn != null && despawn.playerDespawned) || (endSceneDespawn != null && endSceneDespawn.playerDespawned);
	}

	private void LoadScene() {
		switch (load) {
		case Load.LoadingScreen: SceneManager.Instance.LoadNextLevel(); break;
		case Load.Menu: SceneManager.Instance.LoadMenu(); break;
		case Load.Credits: SceneManager.Instance.LoadCredits(); break;
		}
	}

	void OnGUI() {
		GUI.color = color.ReplaceA(color.a * opacity);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
	}
}
