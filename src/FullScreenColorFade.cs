/*
 * Draws a full-screen box tinted with color, whose alpha is color.a times Interpolate.Get(T,
 * interpolation). T moves toward a target of 1 (FadeOut) or 0 (FadeIn) at 1/fadeTime per second.
 * When T arrives, the callbacks queued for that direction each run once and are removed, and
 * starting either direction discards the callbacks waiting on the other.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FullScreenColorFade : MonoBehaviour {

    public float fadeTime = 1;
    public Color color = Color.black;
    public float startingT = 0;
    public Interpolation interpolation;

    private float speed;
    public float T { get; set; }
    private float targetT;
    private float opacity;

    private Texture2D texture;
    public bool fading { get; private set; }
    private Queue<Action> fadeInCallbacks = new Queue<Action>();
    private Queue<Action> fadeOutCallbacks = new Queue<Action>();

    void Start() {
        fading = false;
        texture = new Texture2D(1, 1, TextureFormat.RGB24, false, true);
        texture.SetPixel(0, 0, Color.white);
        texture.Apply();

        // A fadeTime of zero or less makes a fade finish in a single frame; a fadeTime of 0.5
        // gives speed 2, so a full fade takes half a second.
        if (fadeTime <= 0) {
            speed = Mathf.Infinity;
        } else {
            speed = 1f / fadeTime;
        }
        
        // The fade state starts settled at startingT, so no callbacks run until a fade is
        // requested.
        this.targetT = this.startingT;
        this.T = this.targetT;
        this.opacity = Interpolate.Get(this.T, this.interpolation);
    }

    /*
     * FadeIn() begins to fade the image from color into normal.
     */
    public void FadeIn(Action callback) {
        fadeInCallbacks.Enqueue(callback);
        FadeIn();
    }

    /*
     * FadeOut() begins to fade the image from transparent into color.
     */
    public void FadeOut(Action callback) {
        fadeOutCallbacks.Enqueue(callback);
        FadeOut();
    }
    
    public void FadeIn() {
        fadeOutCallbacks.Clear();
        targetT = 0;
        fading = true;
    }

    public void FadeOut() {
        fadeInCallbacks.Clear();
        targetT = 1;
        fading = true;
    }

    void Update() {
        if (!fading) {
            return;
        }
        T = Mathf.MoveTowards(T, targetT, speed * Time.deltaTime);
        opacity = Interpolate.Get(T, interpolation);
        CheckFadeStop();
    }

    void CheckFadeStop () {
        // An exact comparison works here because MoveTowards returns the target itself on the
        // final step.
        if (T == targetT) {
            fading = false;
            // At rest, T above 0 means the target was 1, a finished fade-out; T at 0 means a
            // finished fade-in.
            if (T > 0) {
                CallCallBacks(fadeOutCallbacks);
            } else {
                CallCallBacks(fadeInCallbacks);
            }
        }
    }
    
    void CallCallBacks(Queue<Action> queue) {
        // Empties the queue and skips null entries, so each callback runs at most once.
        while (queue.Count > 0) {
            var callback = queue.Dequeue();
            if (callback != null) {
                callback();
            }
        }
    }

    void OnGUI () {
        GUI.color = color.ReplaceA(color.a * opacity);
        // The box extends 10% past every screen edge: a 1920x1080 screen gives a 2304x1296 rect at
        // (-192, -108).
        Rect screenRect = new Rect(-Screen.width/10, -Screen.height/10, Screen.width + Screen.width/5, Screen.height + Screen.height/5);
        // The white 1x1 texture lets GUI.color alone decide the box's color; this replaces the box
        // background in the current skin.
        GUI.skin.box.normal.background = texture;
        GUI.Box(screenRect, GUIContent.none);
    }
}
