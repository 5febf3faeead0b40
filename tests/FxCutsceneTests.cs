using System.Linq;
using UnityEngine;
using Xunit;

public class FxCutsceneTests : GameTest
{
	static GameObject Camera()
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		return cam;
	}

	static ScenePart Part(Transform parent, string name, float x, float size, params FadeType[] types)
	{
		GameObject go = new GameObject(name, typeof(ScenePart));
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, 0f, 0f);
		go.camera.orthographicSize = size;
		ScenePart part = go.GetComponent<ScenePart>();
		part.timeToNext = 1f;
		part.types = types;
		return part;
	}

	// Three parts: the first fades the screen and sound in while the camera moves to the second,
	// a clip starts relative to the second part, and after the last part the next scene is loaded.
	static CutsceneHandler BuildCutscene(out AudioSource clip)
	{
		CutsceneHandler handler = null;
		AudioSource source = null;
		Host.Build(() =>
		{
			Camera();
			GameObject go = new GameObject("Cutscene", typeof(GUITexture), typeof(AudioSource));
			handler = go.AddComponent<CutsceneHandler>();
			handler.skiptextStyle = new GUIStyle();
			handler.showWorkInProgressText = false;
			Part(go.transform, "Part0", 0f, 5f, FadeType.FadeScreenIn, FadeType.FadeSoundIn, FadeType.Movement);
			Part(go.transform, "Part1", 10f, 3f);
			Part(go.transform, "Part2", 20f, 3f);
			GameObject music = new GameObject("Music", typeof(AudioSource));
			source = music.audio;
			source.clip = AudioClip.Create("music", 10f);
			CutsceneAudio audio = music.AddComponent<CutsceneAudio>();
			audio.startTimerelativeTo = "Part1";
			audio.startTime = 0.2f;
			audio.endTime = 0.6f;
		});
		clip = source;
		return handler;
	}

	[Fact]
	public void CutsceneFadesAndMovesThroughItsPartsThenLoadsTheNextScene()
	{
		AudioSource clip;
		CutsceneHandler handler = BuildCutscene(out clip);
		GUITexture black = handler.guiTexture;
		Camera cam = UnityEngine.Camera.main;
		Assert.Equal(1f, black.color.a);
		Assert.Equal(5f, cam.orthographicSize);

		Host.RunSeconds(0.5f);
		Assert.InRange(black.color.a, 0.4f, 0.6f);
		Assert.InRange(handler.audio.volume, 0.4f, 0.6f);
		Assert.InRange(cam.transform.position.x, 4f, 6f);
		Assert.InRange(cam.orthographicSize, 3.9f, 4.1f);
		Assert.False(clip.isPlaying);

		Host.RunSeconds(0.8f);
		Assert.Equal("Part1", handler.previousTarget.name);
		Assert.True(clip.isPlaying);
		Assert.Equal(10f, cam.transform.position.x);
		Host.RunSeconds(0.5f);
		Assert.False(clip.isPlaying);

		Assert.Empty(Host.Exceptions);
		Host.RunSeconds(1f);
		Assert.NotNull(Application.loadedLevelName);
		Assert.Equal(SceneManager.MENU_SCENE, SceneManager.Instance.TargetScene);
	}

	[Fact]
	public void EscapeSkipsTheCutscene()
	{
		AudioSource clip;
		BuildCutscene(out clip);
		Host.Run(3);
		Press(KeyCode.Escape);
		Assert.Equal(SceneManager.LOADING_SCENE, Application.loadedLevelName);
	}

	// On a handheld the first tap shows "Tap again to skip" and a second tap skips; once the text
	// has faded, a tap only shows it again.
	[Fact]
	public void OnlyASecondTapWhileTheHintShowsSkips()
	{
		AudioSource clip;
		foreach (ScenePart part in BuildCutscene(out clip).GetComponentsInChildren<ScenePart>(true)) part.timeToNext = 10f;
		Host.Frame();
		Tap();
		Assert.Equal(1f, GUI.LastFrame.Single(d => d.Text == "Tap again to skip").Color.a);
		Host.RunSeconds(2.5f);
		Assert.Equal(0f, GUI.LastFrame.Single(d => d.Text == "Tap again to skip").Color.a);
		Tap();
		Assert.Null(Application.loadedLevelName);
		Tap();
		Assert.Equal(SceneManager.LOADING_SCENE, Application.loadedLevelName);
	}

	static void Tap()
	{
		Input.SetTouches(new Touch(0, new Vector2(100f, 100f), TouchPhase.Began));
		Host.Frame();
		Input.SetTouches();
		Host.Frame();
	}

	static CutsceneMoviePlayer BuildMovie(float movieSeconds)
	{
		Handheld.MovieSeconds = movieSeconds;
		CutsceneMoviePlayer player = null;
		Host.Build(() =>
		{
			Camera();
			GameObject go = new GameObject("Movie", typeof(FullScreenColorFade));
			CutSceneGUI gui = go.AddComponent<CutSceneGUI>();
			gui.buttonStyle = new GUIStyle();
			gui.skipRect16x10 = new Rect(50, 40, 20, 10);
			gui.restartRect16x10 = new Rect(50, 60, 20, 10);
			player = go.AddComponent<CutsceneMoviePlayer>();
			player.movieName = "intro";
			player.videoLength = 5f;
		});
		return player;
	}

	static void ClickButton(string text)
	{
		Rect r = GUI.LastFrame.Single(d => d.Kind == "Button" && d.Text == text).Rect;
		Click(r.center.x, Screen.height - r.center.y);
	}

	[Fact]
	public void AMoviePlayedToItsEndMutesTheBellAndLoadsTheNextScene()
	{
		new GameObject("Audio", typeof(AudioHolder)).GetComponent<AudioHolder>().PlayClipOnce(AudioClip.Create("bell", 9f));
		BuildMovie(5f);
		Host.Run(3);
		Assert.Equal("intro_iOS_Android.mp4", Handheld.LastMovie);
		Assert.Equal(0f, GameObject.Find("OneShot").audio.volume);	// the bell before the movie is muted
		Host.RunSeconds(5.2f);
		Assert.Equal(SceneManager.LOADING_SCENE, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ACancelledMovieOffersRestartOrSkip()
	{
		BuildMovie(2f);
		Host.RunSeconds(2.5f);
		Assert.Contains(GUI.LastFrame, d => d.Text == "Skip");
		ClickButton("Restart");
		Host.RunSeconds(1.2f);
		Assert.Equal(2, Handheld.MoviesPlayed);
		Assert.DoesNotContain(GUI.LastFrame, d => d.Text == "Skip");

		Host.RunSeconds(2.5f);
		ClickButton("Skip");
		Host.RunSeconds(1.2f);
		Assert.Equal(2, Handheld.MoviesPlayed);
		Assert.Equal(SceneManager.LOADING_SCENE, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	// With a pad: down picks Restart, up then picks Skip, and the action button takes it.
	[Fact]
	public void APadPicksSkipAfterACancelledMovie()
	{
		BuildMovie(2f);
		Host.RunSeconds(2.5f);
		InControl.InputDevice pad = InControl.InputManager.ActiveDevice;
		foreach (float y in new[] { -1f, 0f, 1f, 0f })
		{
			pad.Direction.SetValue(0f, y);
			Host.Frame();
		}
		pad.Action1.SetValue(1f);
		Host.Frame();
		pad.Action1.SetValue(0f);
		Host.RunSeconds(1.2f);
		Assert.Equal(1, Handheld.MoviesPlayed);
		Assert.Equal(SceneManager.LOADING_SCENE, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
