/*
 * The sleepwalker's collision sounds: PlayRandom plays one of sounds, picked at random, on an audio
 * source of its own (so silencing the snoring does not mute it) and returns the clip, or null when
 * there are none.
 */
using UnityEngine;

public class SoundScript : Script
{
    public AudioClip[] sounds = new AudioClip[0];
    private AudioSource source;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
    }

    public AudioClip PlayRandom()
    {
        if (sounds.Length == 0)
            return null;
        source.clip = sounds[Random.Range(0, sounds.Length)];
        source.Play();
        return source.clip;
    }
}
