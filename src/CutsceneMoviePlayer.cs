/*
 * Plays a cut-scene movie full screen. When it ends, the component either loads the next level or,
 * if the movie was cut short, asks CutSceneGUI whether to restart or skip. The end of playback is
 * detected by the gap that opens between real time and game time while the movie runs.
 */
using UnityEngine;

public class CutsceneMoviePlayer : MonoBehaviour
{
    private const float MINIMUM_TIME_DRIFT = 0.3f;

    public string movieName;
    public float videoLength;
    private bool playing;
    private float startTime;
    private float realStartTime;
    private float realStartTimeOffset;

    private CutSceneGUI cutSceneGUI;

    private void Start()
    {
        cutSceneGUI = GetComponent<CutSceneGUI>();
        StartMovie();
        MuteBell();
    }

    private void StartMovie()
    {
        startTime = Time.time;
        realStartTime = Time.realtimeSinceStartup;
        // Offset chosen so that realtime plus offset equals Time.time while both clocks advance
        // together.
        realStartTimeOffset = startTime - realStartTime;
        playing = true;
        Handheld.PlayFullScreenMovie(movieName + "_iOS_Android.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
    }

    private void MuteBell()
    {
        // Silences the AudioSource on a GameObject named OneShot, if one exists.
        GameObject go = GameObject.Find("OneShot");
        if (go != null)
        {
            AudioSource source = go.audio;
            if (source != null)
            {
                source.volume = 0;
            }
        }
    }

    private void Update()
    {
        if (!playing || !MovieHasPlayed)
        {
            return;
        }
        playing = false;
        // Less real time than videoLength means the movie was cancelled by input, such as after 10
        // s of a 30 s movie, so the player is asked.
        if (Time.realtimeSinceStartup - realStartTime < videoLength)
        {
            cutSceneGUI.GetCutSceneDecision(HandleDecision);
        }
        else
        {
            LoadNextLevel();
        }
    }

    private bool MovieHasPlayed
    {
        get
        {
            // This is real elapsed time minus game elapsed time since StartMovie. Over 0.3 s means
            // game time stood still during playback; 10 s of movie gives about 10.
            return Mathf.Abs(Time.realtimeSinceStartup + realStartTimeOffset - Time.time) > MINIMUM_TIME_DRIFT;
        }
    }

    private void HandleDecision(CutSceneGUI.CutSceneDecision decision)
    {
        switch (decision)
        {
            case CutSceneGUI.CutSceneDecision.Skip:
                // Skipping adds 20 to NoTimeToExplain progress before moving on.
                AchievementManager.Instance.IncreaseAchievementProgress(AchievementType.NoTimeToExplain, 20);
                LoadNextLevel();
                break;
            case CutSceneGUI.CutSceneDecision.Restart:
                // Restarting re-arms playing, so Update waits for the next end of the movie.
                StartMovie();
                break;
        }
    }

    private void LoadNextLevel()
    {
        SceneManager.Instance.LoadNextLevel();
    }
}
