// The cutscene scenes, built from code as the engine would load them: one told with the camera through
// scene parts (CutsceneHandler), one shown as a full-screen movie (CutsceneMoviePlayer with CutSceneGUI).
// Both go where SceneManager.LoadNextLevel sends them when they end or are skipped.
using UnityEngine;

public static partial class Scenes
{
	public const string CUTSCENE = "Intro Cutscene";
	public const string MOVIE = "Intro Movie";

	/// <summary>
	/// Three scene parts of a second each: the first fades the screen and sound in while the camera moves
	/// to the second; a clip starts 0.2 s after the second part is reached and fades out 0.6 s after it.
	/// </summary>
	static void BuildCutscene()
	{
		CutsceneCamera();
		GameObject cutscene = new GameObject("Cutscene", typeof(GUITexture), typeof(AudioSource));
		CutsceneHandler handler = cutscene.AddComponent<CutsceneHandler>();
		handler.skiptextStyle = new GUIStyle();
		handler.showWorkInProgressText = false;
		ScenePart(cutscene.transform, "Part0", 0f, 5f, FadeType.FadeScreenIn, FadeType.FadeSoundIn, FadeType.Movement);
		ScenePart(cutscene.transform, "Part1", 10f, 3f);
		ScenePart(cutscene.transform, "Part2", 20f, 3f);
		GameObject music = new GameObject("Music", typeof(AudioSource));
		music.audio.clip = AudioClip.Create("music", 10f);
		CutsceneAudio audio = music.AddComponent<CutsceneAudio>();
		audio.startTimerelativeTo = "Part1";
		audio.startTime = 0.2f;
		audio.endTime = 0.6f;
	}

	static void ScenePart(Transform parent, string name, float x, float size, params FadeType[] types)
	{
		GameObject part = new GameObject(name, typeof(ScenePart));
		part.transform.parent = parent;
		part.transform.position = new Vector3(x, 0f, 0f);
		part.camera.orthographicSize = size;
		part.GetComponent<ScenePart>().timeToNext = 1f;
		part.GetComponent<ScenePart>().types = types;
	}

	/// <summary>
	/// The intro movie, five seconds long; when it is cancelled before its end, CutSceneGUI offers Skip
	/// or Restart.
	/// </summary>
	static void BuildMovie()
	{
		CutsceneCamera();
		GameObject movie = new GameObject("Movie", typeof(FullScreenColorFade));
		CutSceneGUI gui = movie.AddComponent<CutSceneGUI>();
		gui.buttonStyle = new GUIStyle();
		gui.skipRect4x3 = gui.skipRect16x10 = new Rect(50, 40, 20, 10);
		gui.restartRect4x3 = gui.restartRect16x10 = new Rect(50, 60, 20, 10);
		CutsceneMoviePlayer player = movie.AddComponent<CutsceneMoviePlayer>();
		player.movieName = "intro";
		player.videoLength = 5f;
	}

	static void CutsceneCamera()
	{
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
	}
}
