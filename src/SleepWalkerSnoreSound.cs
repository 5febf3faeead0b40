/*
 * The sleepwalker's snoring: loops the clip of the object's first audio source, is muted while
 * Silence lasts, and starts again once she walks after a fall has paused it.
 */
using UnityEngine;

public class SleepWalkerSnoreSound : Script
{
    private float volume;
    private float silentUntil;

    void Start()
    {
        volume = Audio.volume;
        Audio.loop = true;
        Audio.Play();
    }

    public void Silence(float seconds)
    {
        silentUntil = Time.time + seconds;
    }

    void Update()
    {
        Audio.volume = Time.time < silentUntil ? 0f : volume;
        if (!Audio.isPlaying && SleepwalkerState.CurrentState == SleepwalkerState.State.Walking)
        {
            Audio.Play();
        }
    }
}
