using UnityEngine;

public class AudioHolder : MonoBehaviour {

    public float fadeoutSpeed = 6;

    bool fadeOtherSounds;
    int startingScene;

    AudioSource[] audioSources;

    void Start () {
        audioSources = FindObjectsOfType<AudioSource>();
    }

    public void PlayClipOnce(AudioClip clip) {
        PlayClipOnce(clip, false);
    }

    public void PlayClipOnce(AudioClip clip, bool fadeOtherSounds) {

        GameObject g1 = new GameObject("OneShot", typeof(AudioSource), typeof(DestroyWhenDonePlaying));
        AudioSource a1 = g1.GetComponent<AudioSource>();
     
        DontDestroyOnLoad(g1);
        a1.clip = clip;
        a1.Play();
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

        foreach (AudioSource a in audioSources) {
            a.volume -= fadeoutSpeed * Time.deltaTime;
        }
    }
    
}
