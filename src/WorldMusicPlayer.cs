/*
 * Plays the main music on the required AudioSource and keeps a second looping source for the
 * danger sound. That source's volume is set to dangerVolume while the world is on its way to
 * destruction and to zero otherwise. Once the world first reaches the Playing state, every
 * AudioSource in the scene is captured, and from then on each one's pitch follows
 * TimeManager.Pitch every frame.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WorldMusicPlayer : Script
{
    bool audioSourcesFound;
    bool playingDanger;
    AudioSource dangerSource = null;
    AudioSource[] audioSources = null;
    public AudioClip mainMusic = null;
    public AudioClip dangerSound = null;
    public float dangerVolume = 1f;
    public float normalVolume = 1f;


    void Start()
    {
        dangerSource = gameObject.AddComponent<AudioSource>();

        dangerSource.clip = dangerSound;
        dangerSource.volume = 0f;
        dangerSource.loop = true;
        dangerSource.Play();

        PlayClip(mainMusic, normalVolume);
    }

    void Update()
    {
        UpdatePitch();

        // The playingDanger flag makes each volume change happen once per transition rather than
        // every frame.
        if(!playingDanger && WorldState.CurrentSubState == WorldState.SubState.OnTheWayToDestruction)
        {

            dangerSource.volume = dangerVolume;
            playingDanger = true;


        }

        if(playingDanger && WorldState.CurrentSubState != WorldState.SubState.OnTheWayToDestruction)
        {
            dangerSource.volume = 0f;
            playingDanger = false;


        }

    }

    public void SwitchMusic(AudioClip clip)
    {
        this.mainMusic = clip;
        PlayClip(mainMusic, normalVolume);
    }


    void PlayClip(AudioClip clip, float volume)
    {
        Audio.clip = clip;
        Audio.volume = volume;
        Audio.Play();
    }

    void UpdatePitch()
    {
        if(!audioSourcesFound && WorldState.CurrentState == WorldState.State.Playing)
        {
            // The sources are captured only once, so sources created later are not in this array
            // and keep their own pitch.
            audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            audioSourcesFound = true;
        }
        if (audioSourcesFound)
        {
            foreach (AudioSource source in audioSources)
            {
                // Destroyed sources compare equal to null in Unity and are skipped here, as are
                // sources with no clip.
                if (source != null && source.clip != null)
                {
                    source.pitch= TimeManager.Pitch;
                }
            }
        }
    }
}
