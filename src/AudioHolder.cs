/*
 * Plays clips on their own one-shot objects that survive scene loads, and can fade the
 * AudioSources found at Start. A fading play sets a flag that makes Update lower those volumes
 * every frame until the loaded level differs from the one current at the request.
 */
using UnityEngine;

public class AudioHolder : MonoBehaviour {

    public float fadeoutSpeed = 6;

    bool fadeOtherSounds;
    int startingScene;

    AudioSource[] audioSources;

    void Start () {
        // Captured once, so sources created after Start are not in this list and are never faded.
        audioSources = FindObjectsOfType<AudioSource>();
    }

    public void PlayClipOnce(AudioClip clip) {
        PlayClipOnce(clip, false);
    }

    public void PlayClipOnce(AudioClip clip, bool fadeOtherSounds) {

        GameObject oneShotObject = new GameObject("OneShot", typeof(AudioSource), typeof(DestroyWhenDonePlaying));
        AudioSource oneShotSource = oneShotObject.GetComponent<AudioSource>();
     
        DontDestroyOnLoad(oneShotObject);
        oneShotSource.clip = clip;
        oneShotSource.Play();
        this.fadeOtherSounds = fadeOtherSounds;
        startingScene = Application.loadedLevel;
    }

    // Update is called once per frame
    void Update() {
        if (fadeOtherSounds && Application.loadedLevel == startingScene) {
            FadeOutAllSounds();
        }
    }

    void FadeOutAllSounds () {

        foreach (AudioSource source in audioSources) {
            source.volume -= fadeoutSpeed * Time.deltaTime;
        }
    }
    
}
