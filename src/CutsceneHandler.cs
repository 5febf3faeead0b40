/*
 * Plays a cutscene built from child ScenePart cameras, which serve only as data. Each step moves
 * from one part to the next over the earlier part's timeToNext, applying that part's listed
 * screen, sound and camera fades with its easing. When the last part is passed, or the player
 * skips, the next level loads. A first tap shows a skip hint, and a second tap while it is visible
 * skips.
 */
using UnityEngine;

public class CutsceneHandler : Script {
	private ScenePart[] sceneParts;
	private Camera mainCamera;
	public ScenePart currentTarget;
	public ScenePart previousTarget;
	private int targetIndex;
	private float startTime;

	public GUIStyle skiptextStyle;
	private Rect skiptextLocation;

	private float startVolume;
	private GUITexture blackTexture;
	public float fadeoutSpeed = 5.0f;

	private bool locationCalculated;
	private float textAlpha;
	private float anykeyTime;
	private bool skipAllowed;

	public bool showWorkInProgressText = true;
	public Texture workInProgressTexture;
	public Rect workInProgressLocation;

	private bool isPC = true;

	void Awake () {
		// At least two parts are needed, since the second is read below. They are deactivated so
		// their cameras do not render.
		sceneParts = GetComponentsInChildren<ScenePart>();

		foreach (ScenePart s in sceneParts) {
			s.gameObject.SetActive(false);
		}

		mainCamera = Camera.main;
		blackTexture = guiTexture;
		blackTexture.color = blackTexture.color.ReplaceA(1);

		targetIndex = 1;
		previousTarget = sceneParts[0];
		currentTarget = sceneParts[targetIndex];

		//Place camera in first position
		mainCamera.orthographicSize = previousTarget.camera.orthographicSize;
		mainCamera.transform.position = previousTarget.transform.position;

		startTime = Time.time;

		// The configured volume becomes the sound-fade target, and playback starts silent.
		startVolume = Audio.volume;
		Audio.volume = 0;

		workInProgressLocation = new Rect(0, 0.45f, 500, 500);

		isPC = false; 
	}
	
	void Update () {
		if(textAlpha == 0) {
			skipAllowed = false;
		}

		//Check exits
		if(Input.GetKey(KeyCode.Escape) || (skipAllowed && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)) {
			SceneManager.Instance.LoadNextLevel();
			return;
		}

		// The hint stays fully visible for two seconds after the last input, then fades; at
		// fadeoutSpeed 5 that takes 0.2 seconds.
		if(textAlpha > 0 && Time.time - anykeyTime > 2) {
			fadeSkipText();
		}

		if(Input.touchCount > 0 || (isPC && Input.anyKey)) {
			textAlpha = 1;
			anykeyTime = Time.time;
			skipAllowed = true;
		}

		// Fraction of the current step: 1 second into a 2-second step gives 0.5. A zero duration
		// finishes the step at once.
		float progression = previousTarget.timeToNext == 0 ? 1 : (Time.time - startTime) / previousTarget.timeToNext;

		//do fade
		if(previousTarget.types != null) {
			for(int i = 0; i < previousTarget.types.Length; i++) {
				switch(previousTarget.types[i]) {
				case FadeType.FadeScreenIn: blackTexture.color = blackTexture.color.ReplaceA(Interpolate.Get(1f, 0f, progression, previousTarget.interpolationToNext)); break;
				case FadeType.FadeScreenOut: blackTexture.color = blackTexture.color.ReplaceA(Interpolate.Get(0f, 1f, progression, previousTarget.interpolationToNext)); break;
				case FadeType.FadeSoundIn: Audio.volume = Interpolate.Get(0f, startVolume, progression, previousTarget.interpolationToNext); break;
				case FadeType.FadeSoundOut: Audio.volume = Interpolate.Get(startVolume, 0f, progression, previousTarget.interpolationToNext); break;
				case FadeType.Movement: 
					mainCamera.transform.position = Interpolate.Get(previousTarget.transform.position, currentTarget.transform.position, progression, previousTarget.interpolationToNext);
					mainCamera.orthographicSize = Interpolate.Get(previousTarget.camera.orthographicSize, currentTarget.camera.orthographicSize, progression, previousTarget.interpolationToNext);
					break;
				}
			}
		}

		// Steps advance on the first frame at or past 1, and startTime resets to now, so any
		// overshoot is not carried into the next step.
		if(progression >= 1) {
			targetIndex++;
			if(targetIndex >= sceneParts.Length) {
				SceneManager.Instance.LoadNextLevel();
				return;
			}

			previousTarget = sceneParts[targetIndex -1];
			currentTarget = sceneParts[targetIndex];
			startTime = Time.time;
		}
	}

	void OnGUI () {
		string pressText = isPC ? "Press ESC to skip" : "Tap again to skip";

		//Calculate location first time:
		if(!locationCalculated) {
			Vector2 textSize = skiptextStyle.CalcSize(new GUIContent(pressText));
			// Placed once, 15 pixels in from the bottom-right corner by the measured text size;
			// later screen-size changes do not move it.
			skiptextLocation = new Rect(Screen.width - textSize.x - 15, Screen.height - textSize.y - 15, 20, 20);
			locationCalculated = true;
		}

		GUI.color = GUI.color.ReplaceA(textAlpha);
		GUI.Label(skiptextLocation, pressText, skiptextStyle);
		GUI.color = GUI.color.ReplaceA(1);

		if(showWorkInProgressText) {
			GUI.DrawTexture(workInProgressLocation, workInProgressTexture);	
		}
	}

	void fadeSkipText() {
		textAlpha = Mathf.MoveTowards(textAlpha, 0, fadeoutSpeed * Time.deltaTime);
	}
}
