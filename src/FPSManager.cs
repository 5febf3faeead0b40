/*
 * Keeps two ring buffers of 10000 frame times, skipping paused frames: one is filled while
 * TimeManager.FastForward is set, the other otherwise. It reports the average rate and spread for
 * each buffer. The buffers are static, so all instances share them, and Start on any instance
 * reallocates and clears both; the static getters rely on that having run.
 */
using UnityEngine;

public class FPSManager : MonoBehaviour {
    private static int sampleSize = 10000;
    private static float[] deltaTimes;
    private static int currentIndex;
    private static bool indexReset;

    private static int ffSampleSize = 10000;
    private static float[] ffDeltaTimes;
    private static int ffCurrentIndex;
    private static bool ffIndexReset;

    // Use this for initialization
    void Start() {
        deltaTimes = new float[sampleSize];
        currentIndex = 0;
        indexReset = false;

        ffDeltaTimes = new float[ffSampleSize];
        ffCurrentIndex = 0;
        ffIndexReset = false;
    }

    // Update is called once per frame
    void Update() {
        if (!TimeManager.IsPaused) {
            if (TimeManager.FastForward) {
                // Dividing by timeScale removes the fast-forward scaling, so samples hold real
                // frame durations.
                ffDeltaTimes[ffCurrentIndex] = Time.deltaTime / Time.timeScale;
                ffCurrentIndex++;
                // At the end the index wraps to 0 and the flag marks the buffer full, so readers
                // use all entries and new samples overwrite the oldest.
                if (ffCurrentIndex >= ffSampleSize) {
                    ffCurrentIndex = 0;
                    ffIndexReset = true;
                }
            } else {
                deltaTimes[currentIndex] = Time.deltaTime;
                currentIndex++;
                if (currentIndex >= sampleSize) {
                    currentIndex = 0;
                    indexReset = true;
                }
            }
        }
    }

    //Normal specific methods
    public static float GetAverageFPS() {
        float totalTime = 0;
        int numTimes = indexReset ? sampleSize : currentIndex;
        for (int i = 0; i < numTimes; i++) {
            totalTime += deltaTimes[i];
        }
        // Sample count over summed time: 0.02, 0.02 and 0.04 s give 3 / 0.08 = 37.5. With no
        // samples this is 0/0, which is NaN.
        return numTimes / totalTime;
    }

    public static float GetStandardDeviation() {
        float averageFPS = GetAverageFPS();
        float stdDev = 0;
        int numTimes = indexReset ? sampleSize : currentIndex;
        for (int i = 0; i < numTimes; i++) {
            // Spread of each frame's own rate 1/dt around that average, divided by n, as a
            // population standard deviation.
            stdDev += Mathf.Pow((1.0f / deltaTimes[i]) - averageFPS, 2);
        }
        return Mathf.Sqrt(stdDev / numTimes);
    }

    //Fastforward specific methods
    public static void ResetFastforwardFPSBuffer() {
        // Only the fast-forward buffer has a reset; the normal buffer is cleared only by Start.
        for (int i = 0; i < ffDeltaTimes.Length; i++) {
            ffDeltaTimes[i] = 0;
        }
        ffCurrentIndex = 0;
        ffIndexReset = false;
    }

    public static float GetAverageFastforwardFPS() {
        float totalTime = 0;
        int numTimes = ffIndexReset ? ffSampleSize : ffCurrentIndex;
        for (int i = 0; i < numTimes; i++) {
            totalTime += ffDeltaTimes[i];
        }
        return numTimes / totalTime;
    }

    public static float GetFastforwardStandardDeviation() {
        float averageFPS = GetAverageFastforwardFPS();
        float stdDev = 0;
        int numTimes = ffIndexReset ? ffSampleSize : ffCurrentIndex;
        for (int i = 0; i < numTimes; i++) {
            stdDev += Mathf.Pow((1 / ffDeltaTimes[i]) - averageFPS, 2);
        }
        return Mathf.Sqrt(stdDev / numTimes);
    }
}
