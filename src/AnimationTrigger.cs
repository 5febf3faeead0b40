/*
 * Adds animation events to a named clip on a child Animation so that targetFunctionName is sent at
 * each frame in triggerFrames; if no clip has that name, nothing is added.
 */
using UnityEngine;

public class AnimationTrigger : Script {

    public string targetAnimationClip;
    public int[] triggerFrames;
    public string targetFunctionName;

    AnimationClip animationClip;

    // Use this for initialization
    void Start () {

        animationClip = GetComponentInChildren<Animation>().GetClip(targetAnimationClip);

        if (animationClip == null) {
            return;
        }

        foreach(int frame in triggerFrames) {
            AddSoundEvent(frame);
        }
    }

    private void AddSoundEvent(int frame) {
        AnimationEvent e = new AnimationEvent();
        // Converts the frame to seconds: frame 15 on a 30 fps clip fires at 0.5 s.
        e.time = frame / animationClip.frameRate;
        e.functionName = targetFunctionName;
        // The event raises no error when nothing on the object has the target method.
        e.messageOptions = SendMessageOptions.DontRequireReceiver;
        animationClip.AddEvent(e);
    }
        
    }
