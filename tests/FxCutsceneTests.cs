using System.Linq;
using UnityEngine;
using Xunit;

public class FxCutsceneTests : GameTest
{
	// The cutscene scene (start/CutsceneScenes.cs): three parts; the first fades the screen and sound in while
	// the camera moves to the second, a clip starts relative to the second part, and after the last part the
	// next scene is loaded.
	static CutsceneHandler LoadCutscene(out AudioSource clip)
	{
		Load(Scenes.CUTSCENE);
		clip = GameObject.Find("Music").audio;
		return Object.FindObjectOfType<CutsceneHandler>();
	}

	[Fact]
	public void CutsceneFadesAndMovesThroughItsPartsThenLoadsTheNextScene()
	{
		AudioSource clip;
		CutsceneHandler handler = LoadCutscene(out clip);
		GUITexture black = handler.guiTexture;
		Camera cam = Camera.main;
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
		Assert.NotEqual(Scenes.CUTSCENE, Application.loadedLevelName);
		Assert.Equal(SceneManager.MENU_SCENE, SceneManager.Instance.TargetScene);
	}

	[Fact]
	public void EscapeSkipsTheCutscene()
	{
		AudioSource clip;
		LoadCutscene(out clip);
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
		foreach (ScenePart part in LoadCutscene(out clip).GetComponentsInChildren<ScenePart>(true)) part.timeToNext = 10f;
		Host.Frame();
		Tap();
		Assert.Equal(1f, GUI.LastFrame.Single(d => d.Text == "Tap again to skip").Color.a);
		Host.RunSeconds(2.5f);
		Assert.Equal(0f, GUI.LastFrame.Single(d => d.Text == "Tap again to skip").Color.a);
		Tap();
		Assert.Equal(Scenes.CUTSCENE, Application.loadedLevelName);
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

	// The movie scene: a five-second movie that the viewer may cancel after movieSeconds.
	static void LoadMovie(float movieSeconds)
	{
		Handheld.MovieSeconds = movieSeconds;
		Load(Scenes.MOVIE);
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
		LoadMovie(5f);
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
		LoadMovie(2f);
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

	[Fact]
	public void AFadeInDropsTheCallbackOfTheFadeOutItInterrupts()
	{
		FullScreenColorFade fade = new GameObject("Fade", typeof(FullScreenColorFade)).GetComponent<FullScreenColorFade>();
		Host.Frame();
		int calls = 0;
		fade.FadeOut(() => calls++);
		fade.FadeIn();
		Host.RunSeconds(1.2f);
		fade.FadeOut();
		Host.RunSeconds(1.2f);
		Assert.Equal(0, calls);
	}

	// With a pad: down picks Restart, up then picks Skip, and the action button takes it.
	[Fact]
	public void APadPicksSkipAfterACancelledMovie()
	{
		LoadMovie(2f);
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
