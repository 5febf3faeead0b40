/*
 * Turns PlayerState changes into legacy Animation crossfades. Other code calls the static
 * HandleStateChanged, which forwards to the instance registered in Start. HandleState acts only
 * when the body or interacting state changed: it plays the body clip first, then any interact
 * clip. lastFall remembers how the player last fell, so Landing can choose between the long and
 * short land clips. Update slides the shadow caster while the long-idle start clip plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAnimationHandler : MonoBehaviour
{
    public float landShortFadeTime;
    public float idleFadeTime = 0.3f;
    public float walkingFadeTime = 0.1f;
    public float fallingLongFadeTime = .2f;
    public float fallingShortFadeTime = .1f;
    public float despawnFadeTime = .5f;
    public float landLongFadeTime = 0.3f;
    public float longIdleStartFadeTime = 0.3f;
    public float longIdleFadeTime = 0.3f;
    public float longWalkFadeTime = 0.3f;
    public float dropFadeTime = 0.5f;
    public float idle2LegsFadeTime = 0.5f;
    public float walk2LegsFadeTime = 0.5f;
    public float walk4LegsSpeed = 3.1f;
    public float walk2LegsSpeed = 2.5f;

    /// <summary>
    /// Starting at -1 makes the first HandleState call see a change, as long as neither enum
    /// declares a member with value -1.
    /// </summary>
    private PlayerState.State lastState = (PlayerState.State)(-1);
    private PlayerState.InteractingState lastInteractingState = (PlayerState.InteractingState)(-1);

    private static PlayerAnimationHandler instance = null;
    /// <summary>
    /// Only other classes set this; the spawn clip's length is divided by it. A 2 s clip with
    /// SpawnTime 4 plays at speed 0.5, so it spans 4 seconds.
    /// </summary>
    public static float SpawnTime { private get; set; }

    public static void HandleStateChanged()
    {
        // Calls before Start has run do nothing, because instance is still null.
        if(instance != null)
        {
            instance.HandleState();
        }
    }

    private void Start()
    {
        playerAnimation = this.GetComponentInChildren<Animation>();
        // On layer 1, the dropping clip's crossfade leaves the clips on the default layer playing
        // underneath it.
        playerAnimation["Subobdropping"].layer = 1;
        // The first child is treated as the shadow caster; its start position is kept so Idle and
        // Walking can reset it.
        shadowCasterTransform = transform.GetChild(0);
        shadowCasterStartPosition = shadowCasterTransform.localPosition;

        instance = this;
    }

    private Transform shadowCasterTransform;
    private Vector3 shadowCasterStartPosition;
    private bool moveShadow = false;
    private void Update()
    {
        if(moveShadow)
        {
            // Progress follows the first 0.3 s of SubobLongIdleStart. At time 0.15 s, progress is
            // 0.5 and the value passed to ReplaceZ is -0.25. At 1, progress reaches -0.5 and the
            // slide stops.
            float progress = Mathf.Clamp01(playerAnimation["SubobLongIdleStart"].time / 0.3f);
            if(progress == 1)
            {
                moveShadow = false;
            }
            shadowCasterTransform.localPosition = shadowCasterStartPosition.ReplaceZ(progress * -0.5f);
        }
    }

    private Animation playerAnimation;
    private PlayerState.State lastFall;

    private void HandleState()
    {
        // Returning early stops repeated notifications from restarting crossfades that are already
        // running.
        if (PlayerState.CurrentState == lastState && PlayerState.CurrentInteractingState == lastInteractingState)
        {
            return;
        }

        HandlePlayerState(PlayerState.CurrentState, lastState);
        // The interact clip's crossfade is issued after the body clip's, so it is the last request
        // made this change.
        HandleInteractAnimation(PlayerState.CurrentInteractingState, PlayerState.CurrentState);
		
		lastState = PlayerState.CurrentState;
		lastInteractingState = PlayerState.CurrentInteractingState;
    }

    private void HandleInteractAnimation(PlayerState.InteractingState interactingState, PlayerState.State state)
    {
        // PickingUp and any unlisted state leave this null, so Play gets no clip and an empty
        // queue and does nothing.
        AnimationCross animationCross = null;
        switch (interactingState)
        {
            case PlayerState.InteractingState.PickedUpApple:
                if(state == PlayerState.State.Walking)
                {
                    animationCross = new AnimationCross("Subobwalk2legsApple", walk2LegsFadeTime, walk2LegsSpeed);
                }
                else
                {
                    animationCross = new AnimationCross("Subobidle2legsApple", idle2LegsFadeTime);
                }
                break;
            case PlayerState.InteractingState.PickedUpFish:
                if (state == PlayerState.State.Walking)
                {
                    animationCross = new AnimationCross("Subobwalk2legsFish", walk2LegsFadeTime, walk2LegsSpeed);
                }
                else
                {
                    animationCross = new AnimationCross("Subobidle2legsFish", idle2LegsFadeTime);
                }
                break;
            case PlayerState.InteractingState.PickingUp:
                break;
            case PlayerState.InteractingState.Dropping:
                animationCross = new AnimationCross("Subobdropping", dropFadeTime);
                break;
        }

        Play(animationCross, CreateEnumerable<AnimationCross>());
    }

    private void HandlePlayerState(PlayerState.State state, PlayerState.State previousState)
    {
        AnimationCross animationCross = null;
        IEnumerable<AnimationCross> animationQueue = CreateEnumerable<AnimationCross>();

        switch (state)
        {
            case PlayerState.State.Idle:
                animationCross = new AnimationCross("Subobidle4legs", idleFadeTime);
                shadowCasterTransform.localPosition = shadowCasterStartPosition;
                moveShadow = false;
                break;
            case PlayerState.State.LongIdle:
                animationCross = new AnimationCross("SubobLongIdleStart", longIdleStartFadeTime);
                // The start clip crossfades in at once, and the looping long-idle clip is queued
                // to follow it.
                animationQueue = CreateEnumerable<AnimationCross>(new AnimationCross("SubobLongIdle", longIdleFadeTime), animationQueue);
                moveShadow = true;
                break;
            case PlayerState.State.Spawning:
                if (SceneManager.Instance.IsLevelOne)
                {
                    // Level one reuses the long-fall clip with no fade. Other levels stretch the
                    // spawn clip to last SpawnTime seconds.
                    animationCross = new AnimationCross("SubobFallLong", 0);
                }
                else
                {
                    string animation = "SubobSpawn";
                    AnimationState spawnState = playerAnimation[animation];
                    animationCross = new AnimationCross(animation, 0, spawnState.length / SpawnTime);
                }
                lastFall = PlayerState.State.Spawning;
                break;
            case PlayerState.State.Despawning:
                animationCross = new AnimationCross("SubobjumpIntoFace", despawnFadeTime);
                break;
            case PlayerState.State.Landing:
                // Spawning lands with no fade, FallingLong lands with landLongFadeTime, and
                // FallingShort or no recorded fall uses the short land. lastFall is then reset to
                // Idle, so a later landing with no new fall gets the short clip.
                if(lastFall == PlayerState.State.FallingLong || lastFall == PlayerState.State.Spawning)
                {
                    switch (lastFall)
                    {
                        case PlayerState.State.Spawning:
                            animationCross = new AnimationCross("SubobLandLong", 0);
                            break;
                        case PlayerState.State.FallingLong:
                            animationCross = new AnimationCross("SubobLandLong", landLongFadeTime);
                            break;
                    }
                    
                }
                else
                {
                    animationCross = new AnimationCross("SubobLandShort", landShortFadeTime);
                }
                lastFall = PlayerState.State.Idle;
                break;
            case PlayerState.State.Walking:
                animationCross = new AnimationCross("Subobwalk4legs", walkingFadeTime, walk4LegsSpeed);
                shadowCasterTransform.localPosition = shadowCasterStartPosition;
                moveShadow = false;
                break;
            case PlayerState.State.FallingLong:
                animationCross = new AnimationCross("SubobFallLong", fallingLongFadeTime);
                lastFall = PlayerState.State.FallingLong;
                break;
            case PlayerState.State.FallingShort:
                animationCross = new AnimationCross("SubobFallShort", fallingShortFadeTime);
                lastFall = PlayerState.State.FallingShort;
                break;
        }

        // After Landing, states other than Walking are queued so they begin once the land clip
        // ends. Walking cuts in at once, using longWalkFadeTime.
        if(previousState == PlayerState.State.Landing)
        {
            if (state == PlayerState.State.Walking)
            {
                animationCross.FadeTime = longWalkFadeTime;
                Play(animationCross, animationQueue);
            }
            else
            {
                Play(null, CreateEnumerable<AnimationCross>(animationCross, animationQueue));
            }
        }
        else if(previousState == PlayerState.State.LongIdle && state == PlayerState.State.Walking)
        {
            animationCross.FadeTime = longWalkFadeTime;
            Play(animationCross, animationQueue);
        }
        else
        {
            Play(animationCross, animationQueue);
        }
    }

    /// <summary>
    /// Lazily yields head and then each tail item, which lets a clip be put in front of an existing
    /// queue.
    /// </summary>
    private IEnumerable<T> CreateEnumerable<T>(T head, IEnumerable<T> tail)
    {
        yield return head;
        foreach (T item in tail)
        {
            yield return item;
        }
    }

    private IEnumerable<T> CreateEnumerable<T>(T head)
    {
        yield return head;
    }

    private IEnumerable<T> CreateEnumerable<T>()
    {
        yield break;
    }

    /// <summary>
    /// Holds one clip request: the clip name, the crossfade time and the playback speed. The
    /// two-argument form uses speed 1.
    /// </summary>
    private class AnimationCross
    {
        public AnimationCross(string animation, float fadeTime) : this(animation, fadeTime, 1) { }

        public AnimationCross(string animation, float fadeTime, float speed)
        {
            Animation = animation;
            FadeTime = fadeTime;
            Speed = speed;
        }

        public string Animation { get; set; }
        public float FadeTime { get; set; }
        public float Speed { get; set; }
    }

    /// <summary>
    /// Speed is set on each clip's state before it is faded in. Queued entries use CrossFadeQueued,
    /// so each one waits for the animations before it instead of cutting them off.
    /// </summary>
    private void Play(AnimationCross animation, IEnumerable<AnimationCross> queue)
    {
        if(animation != null)
        {
            playerAnimation[animation.Animation].speed = animation.Speed;
            playerAnimation.CrossFade(animation.Animation, animation.FadeTime);
        }

        foreach (AnimationCross queueElement in queue)
        {
            playerAnimation[queueElement.Animation].speed = queueElement.Speed;
            playerAnimation.CrossFadeQueued(queueElement.Animation, queueElement.FadeTime);
        }
    }
}
