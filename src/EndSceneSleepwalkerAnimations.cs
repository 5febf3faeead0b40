/*
 * Plays the sleepwalker's and bed's animations in response to PlayBobAnimationEventArgs events
 * from movement, state, falls, rails, trains, the bed, dogs, clocks and whales. All of them funnel
 * into one handler, which drops repeats of the current target animation. Death requests set flags
 * that frame-based timers in Update act on. A fall to death loops a wake-up clip, releases the
 * body after fallDelay, then respawns it timeToRespawn later. Dog and whale deaths end in GameOver
 * after three seconds.
 */
using UnityEngine;

public class EndSceneSleepwalkerAnimations : Script 
{
    #region
    float fadeLengthIdle = 0.1f;
    float fadeLengthColliding = 0.1f;
    float fadeLengthWalking = 0.5f;
    float fadeLengthFallToDeath = 3f;
    float fadeLengthFallOnBed = 0.3f;
    float fadeLengthDeathByDog = 0.1f;
    float fadeLengthActivateBed = 0.1f;
    float fadeLengthCollideWalk = 0.8f;
    float fadeLengthBobTrainStopLeft = 0.6f;
    float fadeLengthBobTrainStopRight = 0.6f;
    #endregion
    public float WalkAnimationSpeed = 1.3f;
    public float fallDelay = 3f;
    public float bedDelay;
    private float dogDeathDelay = 3f;
    private float whaleDeathDelay = 3f;
    public float timeToRespawn = 3f;
    public float pauseAfterRespawn = 4f;

    private float fallTime = 0f;
    private float respawnTime = 0f;
    private float dogDeathTime = 0f;
    private float whaleDeathTime = 0f;

    private Animation cachedBobAni;
    private Animation cachedBedAni;

    private bool fallToDeath = false;
    private bool fallInitiated = false;
    private bool dogDeath = false;
    private bool whaleDeath = false;
    public bool manHoleDeath = false;

    private FallController fallController;
    /// <summary>
    /// Last requested animation; starting at MaxValue lets the first real event through the repeat
    /// check.
    /// </summary>
    private PlayBobAnimationEventArgs.AnimationType targetAnimation = PlayBobAnimationEventArgs.AnimationType.MaxValue;
    private bool bedAnimationStarted = false;

    void Awake() 
    {
        // Both objects are found by name, so they must exist at Awake.
        cachedBobAni = GameObject.Find("bob-animated").animation;
        cachedBedAni = GameObject.Find("BedModel05").animation;
        fallController = GetComponentInChildren<FallController>();
        cachedBobAni["BobWalk"].speed = WalkAnimationSpeed;
   }

    void Start () 
    {
        EndSceneEntityMovement movement = GameObject.GetComponent<EndSceneEntityMovement>();
        movement.PlayAnimation += this.AnimationEventHandler;
        EndSceneSleepwalkerState.PlayAnimation += this.AnimationEventHandler;
        FallController.PlayAnimation += this.AnimationEventHandler;
        RailBobCollider.PlayAnimation += this.AnimationEventHandler;
        Train.PlaySleepwalkerAnimation += this.AnimationEventHandler;
        EndSceneGoalTrigger bedTrigger = GameObject.Find("Bed").GetComponent<EndSceneGoalTrigger>();
        bedTrigger.PlayAnimation += this.AnimationEventHandler;
        
        GameObject[] dogs = GameObject.FindGameObjectsWithTag("Dog");
        foreach(GameObject dog in dogs)
        {
            // Only objects named exactly Dog are wired, and clocks below likewise need the exact
            // name WheelClock.
            if(dog.name.Equals("Dog"))
            {
                DogBobCollider dogCollider = dog.GetComponentInChildren<DogBobCollider>();
                dogCollider.PlayBobAnimation += this.AnimationEventHandler;
            }
        }

        GameObject[] clocks = GameObject.FindGameObjectsWithTag("WheelClock");
        foreach(GameObject clock in clocks)
        {
            if(clock.name.Equals("WheelClock"))
            {
                // Each clock must contain Model/Detectbob, because the chained Find dereferences
                // its result.
                ClockBobCollider clockCollider = clock.transform.Find("Model").Find("Detectbob").GetComponent<ClockBobCollider>();
                clockCollider.PlayBobAnimation += this.AnimationEventHandler;
            }
        }

        GameObject[] whales = GameObject.FindGameObjectsWithTag("Whale");
        foreach (GameObject whale in whales)
        {
            TrainWhale trainWhale = whale.GetComponent<TrainWhale>();
            if (trainWhale != null) 
            {
                trainWhale.PlayBobAnimation += this.AnimationEventHandler;
            }
        }
    }

    void OnDestroy()
    {
        // The static events outlive this object, so its handler leaves them with it.
        EndSceneSleepwalkerState.PlayAnimation -= this.AnimationEventHandler;
        FallController.PlayAnimation -= this.AnimationEventHandler;
        RailBobCollider.PlayAnimation -= this.AnimationEventHandler;
        Train.PlaySleepwalkerAnimation -= this.AnimationEventHandler;
    }

    void Update () 
    {
        PlayBedAnimation();
        WakeUpFallTimer();
        InstantRespawn();
        WakeUpDogTimer();
        WakeUpWhaleTimer();
    }

    void AnimationEventHandler(object sender, PlayBobAnimationEventArgs e)
    {
        // Repeated requests for the current target are dropped, so a stream of Walking events
        // doesn't restart the crossfade.
        if (this.targetAnimation == e.AniToPlay) 
        {
            return;
        }
        
        this.targetAnimation = e.AniToPlay;
        
        switch(e.AniToPlay)
        {
            case PlayBobAnimationEventArgs.AnimationType.Idle:      if (!cachedBobAni.IsPlaying("BobIdle")) 
                                                                    {
                                                                        cachedBobAni.CrossFade("BobIdle", fadeLengthIdle);
                                                                    }
                                                                    break;

            case PlayBobAnimationEventArgs.AnimationType.Walking:   cachedBobAni.CrossFade("BobWalk", fadeLengthWalking);
                                                                    break;
                                                                 
            case PlayBobAnimationEventArgs.AnimationType.Colliding: cachedBobAni.CrossFade("BobColliding", fadeLengthColliding);
                                                                    // The collision clip is followed by a queued walk.
                                                                    // Setting Walking as the target makes the next
                                                                    // Walking event a repeat, so it can't cut the
                                                                    // collision short.
                                                                    cachedBobAni.CrossFadeQueued("BobWalk", fadeLengthCollideWalk);
                                                                    this.targetAnimation = PlayBobAnimationEventArgs.AnimationType.Walking;
                                                                    break;
                                                                    
            case PlayBobAnimationEventArgs.AnimationType.FallingToDeath:                                             
                                                                    fallToDeath = true;
                                                                    cachedBobAni.CrossFade("BobWakeUpFall", fadeLengthFallToDeath);
                                                                    // The body stays kinematic while the wake-up clip
                                                                    // plays, until WakeUpFallTimer releases it.
                                                                    rigidbody.isKinematic = true;
                                                                    break;
                                                                    
            case PlayBobAnimationEventArgs.AnimationType.FallOnBed:    cachedBobAni.CrossFade("BobFallOnBed", fadeLengthFallOnBed);
                                                                        bedAnimationStarted = true;
                                                                        break;
                                                                    
            case PlayBobAnimationEventArgs.AnimationType.DeathByDog:    cachedBobAni.CrossFade("BobWakeUpDog", fadeLengthDeathByDog);
                                                                        dogDeath = true;
                                                                        break;
                                                                        
            // Only sets the flag, which stops InstantRespawn; nothing in this class clears it.
            case PlayBobAnimationEventArgs.AnimationType.DeathByManHole:    manHoleDeath = true;
                                                                            break;

            case PlayBobAnimationEventArgs.AnimationType.JumpedToDeath: //do nothing
                                                                        break;

            case PlayBobAnimationEventArgs.AnimationType.TrainStopLeft:
                                                                        cachedBobAni.CrossFade("BobTrainStopLeft", fadeLengthBobTrainStopLeft);                                                                       
                                                                        break;
            case PlayBobAnimationEventArgs.AnimationType.TrainStopRight:
                                                                        cachedBobAni.CrossFade("BobTrainStopRight", fadeLengthBobTrainStopRight);
                                                                        break;
            case PlayBobAnimationEventArgs.AnimationType.TrainHitLeft:
                                                                        // Play cuts straight to the hit clip without a fade.
                                                                        cachedBobAni.Play("BobTrainHitLeft");
                                                                        whaleDeath = true;
                                                                        break;
            case PlayBobAnimationEventArgs.AnimationType.TrainHitRight:                                                                        
                                                                        cachedBobAni.Play("BobTrainHitRight");
                                                                        whaleDeath = true;
                                                                        break;

            case PlayBobAnimationEventArgs.AnimationType.Landing:       cachedBobAni.CrossFade("BobRespawnLand01", 0.1f);
                                                                        // Marks Idle as current so an Idle request right
                                                                        // after landing doesn't replace the landing clip.
                                                                        targetAnimation = PlayBobAnimationEventArgs.AnimationType.Idle;
                                                                        break;
            default: break;
        }
    }
    
    void PlayBedAnimation()
    {
        // Once FallOnBed has arrived, the bed crossfade is reissued every frame; nothing in this
        // class clears the flag.
        if (bedAnimationStarted)
        {    
            cachedBedAni.CrossFade("BedDeforming", fadeLengthActivateBed);
        }
    }
    
    void WakeUpFallTimer()
    {
        if(fallToDeath)
        {
        	// Audio on this object is paused every frame of the fall sequence.
        	audio.Pause();
            // Zero means the timer isn't running, so the first frame stores the start time.
            if(fallTime == 0.0f)
            {
                fallTime = Time.time;
            }

            // After the wake-up clip ends, the repeat clip fades in, and fallDelay after the
            // sequence began the body is released once. Example: a start at 20 s with fallDelay 3
            // releases it at 23 s.
            if(!cachedBobAni.IsPlaying("BobWakeUpFall"))
            {    
                if(!cachedBobAni.IsPlaying("BobWakeUpFallRepeat"))
                {
                    cachedBobAni.CrossFade("BobWakeUpFallRepeat", 1f);
                }
                
                if(Time.time >= fallTime + fallDelay && !fallInitiated)
                {
                    rigidbody.isKinematic = false;
                    rigidbody.WakeUp();

                    fallTime = 0.0f;
                    fallInitiated = true;
                    
                    // Clearing fallTime and setting fallInitiated hands over to InstantRespawn,
                    // which counts from respawnTime.
                    respawnTime = Time.time;
                }
            }                
        }
    }

    void InstantRespawn()
    {
        // Example: a release at 23 s with timeToRespawn 3 respawns at 26 s, unless manHoleDeath is
        // set.
        if(fallInitiated && Time.time >= respawnTime + timeToRespawn && !manHoleDeath)
        {   
            Transform spawnpoint = GameObject.Find("SleepwalkerSpawnpoint").transform;
            WorldState.SetSubState(WorldState.SubState.None);

            fallController.SnapLerpT = 0f;

            // Clearing the fall flags lets the whole timer sequence run again on the next fall.
            fallToDeath = false;
            fallInitiated = false;
            fallTime = 0f;

            // The sleepwalker is dropped from 20 units above the spawnpoint, facing the
            // spawnpoint's forward, with its velocity zeroed.
            transform.position = spawnpoint.position + new Vector3(0f, 20f, 0f);
            EndSceneEntityMovement movement = GameObject.GetComponent<EndSceneEntityMovement>();
            movement.MoveDirection = spawnpoint.forward;
            transform.LookAt(transform.position + movement.MoveDirection);

            rigidbody.velocity = new Vector3(0f, 0f, 0f);
            transform.SnapWholePosition();

            PlayBobIsBack();

            // Puts the world into ShortPause for pauseAfterRespawn seconds;
            // EndSceneSleepwalkerState.Update resumes walking when the pause ends.
            EndSceneSleepwalkerState.SetPause(this.pauseAfterRespawn);
            EndSceneSleepwalkerState.SetState(SleepwalkerState.State.Respawned);
            cachedBobAni.Play("BobRespawnFall01");
            SleepwalkerFootprints footSteps = GameObject.GetComponent<SleepwalkerFootprints>();
            footSteps.InDanger = false;
        }
    }
    
    void WakeUpDogTimer()
    {
        if(dogDeath)
        {
            // Same zero-start timer as the fall. From dogDeathDelay after the first frame,
            // GameOver is requested every frame, since dogDeath stays set.
            if(dogDeathTime == 0.0f)
            {
                dogDeathTime = Time.time;
            }

            if(Time.time >= dogDeathTime + dogDeathDelay)
            {
                WorldState.SetState(WorldState.State.GameOver);
            }
        }
    }
    
    void WakeUpWhaleTimer()
    {
    	if(whaleDeath)
    	{
    		// Same pattern as the dog timer, started by either train hit.
    		if(whaleDeathTime == 0.0f)
    		{
    			whaleDeathTime = Time.time;
    		}
    		
    		if(Time.time >= whaleDeathTime + whaleDeathDelay)
    		{
    			WorldState.SetState(WorldState.State.GameOver);
    		}
    	}
    }
    
    void PlayBobIsBack()
    {
	}
}
