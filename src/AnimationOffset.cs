/*
 * Gives every animation state a random start time within the cached clip's length, then restarts
 * the animation whenever it stops playing.
 */
using UnityEngine;

public class AnimationOffset : Script {

    private Animation cachedAnimation;

    void Start() {
        cachedAnimation = GameObject.animation;
        
        foreach (AnimationState state in Animation) {
            state.time = Random.Range(0, cachedAnimation.clip.length);
        }
    }
    
    void Update() {
	    if (!Animation.isPlaying) {
            Animation.Play();
	    }
    }
}
