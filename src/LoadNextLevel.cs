/*
 * Runs a loading screen. Start hides the cursor, asks SceneManager to load the next level and
 * keeps its AsyncOperation. Update then steps a small state machine from Loading to Delaying to
 * Done. Loading feeds the progress bar until the load is ready or a fail-safe timer runs out.
 * Delaying waits delayForSeconds and then allows scene activation. Done logs an error if this
 * object is still running later: it first retries activation, then quits. All timers use real
 * time, so the time scale does not stall them.
 */
using UnityEngine;

public class LoadNextLevel : MonoBehaviour {
	public float delayForSeconds = 0.5f;
	private const float FAIL_SAFE_TIMEOUT = 43f; // Screw that guy taking so long to load the level
	private const float FAIL_SAFE_PROGRESS_ASSUMPTION = 0.975f;
	private const float ERROR_TIMEOUT = 20f;
	private const float PROGRESS_DONE = 0.9f;
	
	private LoadState state; private enum LoadState { None, Loading, Delaying, Done }
	private float timeout;
	private AsyncOperation loadOperation;
	private ProgressBar progressBar;
	private bool showCursor;

	void Start() {
		showCursor = Screen.showCursor;
		Screen.showCursor = false;
		state = LoadState.Loading;
		// The fail-safe gives loading 43 seconds before UpdateProgress forces the move to
		// Delaying.
		timeout = GetTime() + FAIL_SAFE_TIMEOUT;
		SceneManager.Instance.LoadNextLevel();
		loadOperation = SceneManager.Instance.LoadOperation;
		progressBar = GetComponent<ProgressBar>();
	}

	private bool IsTimedOut() {
		return GetTime() >= timeout;
	}
	
	void Update () {
		switch (state) {
		case LoadState.Loading: UpdateProgress(); break;
		case LoadState.Delaying: if (IsTimedOut()) {
				// Must be activated or massive slowdown will occure
				if (loadOperation != null) loadOperation.allowSceneActivation = true;
				timeout = GetTime() + ERROR_TIMEOUT;
				state = LoadState.Done;
			}
			break;
		// Reaching this timeout means this screen was still updating ERROR_TIMEOUT seconds after
		// activation was requested.
		case LoadState.Done: if (IsTimedOut()) {
				if (!loadOperation.allowSceneActivation) {
					Debug.LogError("Scene activation for " + GetTarget() + " failed.");
					loadOperation.allowSceneActivation = true;
					timeout = GetTime() + ERROR_TIMEOUT;
				} else {
					Debug.LogError("Loading "+ GetTarget() + " failed.");
					Application.Quit();
				}
			} break;
		}
	}

	private static string GetTarget() {
		// Uses the scene name if one is set, then the level, then the fixed text "unknown scene".
		return SceneManager.Instance.TargetScene ?? (SceneManager.Instance.TargetLevel != null ? SceneManager.Instance.TargetLevel.ToString() : "unknown scene");
	}

	private void UpdateProgress() {
		if (loadOperation != null) {
			// Shifts progress up by 0.1 so that 0.9, where Unity holds a load that may not
			// activate yet, shows as a full bar. For example, a raw value of 0.45 shows as 0.55.
			float progress = loadOperation.progress + 1 - PROGRESS_DONE;
			if (progress >= 1f || loadOperation.isDone || IsTimedOut()) {
				// A load that finished early or was forced by the timeout still shows at least
				// 0.975, and never more than 1.
				progress = Mathf.Clamp01(Mathf.Max(progress, FAIL_SAFE_PROGRESS_ASSUMPTION));
				state = LoadState.Delaying;
			}
			if (progressBar != null) progressBar.targetProgress = progress;
		} else {
			state = LoadState.Delaying;
		}
		
		if (state == LoadState.Delaying) {
			timeout = GetTime() + delayForSeconds;
		}
	}

	private float GetTime() {
		return Time.realtimeSinceStartup;
	}

	void OnDestroy() {
		if (showCursor) Screen.showCursor = true;
	}
}
