/*
 * Plays a random clip from steps through Audio at a random pitch between pitchMinimum and
 * pitchMaximum, and does nothing if Audio is disabled or steps is empty.
 */
using UnityEngine;

public class AnimationEvents : Script {
    
    public AudioClip[] steps;

    public float pitchMinimum = 1.0f;
    public float pitchMaximum = 1.0f;
    
    void PlayStepSound() {
        if (Audio.enabled && steps.Length > 0) {
            Audio.clip = steps.GetRandomElement();
            Audio.pitch = Random.Range(pitchMinimum, pitchMaximum);
            Audio.Play();
        }
    }
}
