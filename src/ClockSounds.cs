/*
 * The wheel clock's collision sounds: PlayRandomCollision plays one of collisionSounds, picked at
 * random, on the clock's audio source.
 */
using UnityEngine;

public class ClockSounds : Script
{
    public AudioClip[] collisionSounds = new AudioClip[0];

    public void PlayRandomCollision()
    {
        if (collisionSounds.Length > 0)
        {
            Audio.PlayOneShot(collisionSounds[Random.Range(0, collisionSounds.Length)]);
        }
    }
}
