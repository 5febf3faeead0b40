/// <summary>
/// Shows a frame-rate readout on the attached GUIText. Each frame adds the current rate to two
/// accumulators: one is reset every updateInterval seconds to give FPS, the other every six seconds
/// to give AverageFPS. Both windows count down by scaled Time.deltaTime. Without a GUIText, Start
/// disables the component, so Update never runs.
/// </summary>
public class FPSCounter : Script {
    /// <summary>
    /// Only the text and its colour depend on this; the counters keep running while it is false.
    /// </summary>
    [UnityEngine.HideInInspector]
    public bool draw = false;

    public float updateInterval = 0.5F;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private float fps;
    private float averageAccum = 0; // FPS accumulated over the interval
    private int averageFrames = 0; // Frames drawn over the interval
    private float averageInterval = 6;
    private float averageTimeLeft;
    private float averageFps;
    private float oldAverageFps;
    public float FPS {
        get {
            return this.fps;
        }
    }
    public float AverageFPS {
        get {
            return this.averageFps;
        }
    }
    /// <summary>
    /// Holds the six-second average from the window before the latest one; a value set here is
    /// overwritten at the next window end.
    /// </summary>
    public float OldAverageFPS {
        get {
            return this.oldAverageFps;
        }
        set { this.oldAverageFps = value; }
    }

    private void Start() {
        if (!this.guiText) {
            Log.Debug("UtilityFramesPerSecond needs a GUIText component!");
            this.enabled = false;
            return;
        }
        this.timeleft = this.updateInterval;
        this.averageTimeLeft = this.averageInterval;
        averageFps = 0;
        this.oldAverageFps = 0;
    }

    private void Update() {
        this.timeleft -= UnityEngine.Time.deltaTime;
        this.averageTimeLeft -= UnityEngine.Time.deltaTime;
        // timeScale over the scaled deltaTime cancels the scaling. The window value is the mean of
        // these per-frame rates, not frames over time: frames of 0.01 s and 0.03 s give (100 +
        // 33.3) / 2 = 66.7, not 50.
        this.accum += UnityEngine.Time.timeScale / UnityEngine.Time.deltaTime;
        averageAccum += UnityEngine.Time.timeScale / UnityEngine.Time.deltaTime;

        ++this.frames;
        ++this.averageFrames;
        if (this.averageTimeLeft <= 0.0) {
            oldAverageFps = averageFps;
            this.averageFps = this.averageAccum / this.averageFrames;
            this.averageTimeLeft = this.averageInterval;
            this.averageAccum = 0;
            this.averageFrames = 0;
        }

        if (this.timeleft <= 0.0) {
            // display two fractional digits (f2 format)

            this.fps = this.accum / this.frames;

            if (this.draw) {
                this.guiText.text = System.String.Format("{0:F2} FPS, {1:F2} Average", this.fps, averageFps);
                // Below 10 is red, 10 up to but not including 30 is yellow, and 30 or more is
                // green.
                if (this.fps < 10)
                    this.guiText.material.color = UnityEngine.Color.red;
                else if (this.fps < 30)
                    this.guiText.material.color = UnityEngine.Color.yellow;
                else
                    this.guiText.material.color = UnityEngine.Color.green;
            }
            this.timeleft = this.updateInterval;
            this.accum = 0.0F;
            this.frames = 0;
        }
    }
}
