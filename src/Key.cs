/*
 * Handles collectable keys that exist only on hard difficulty; on any other difficulty each key
 * destroys itself in Awake. A static set holds the keys not yet picked up, and its size drives
 * KeysLeft, HasAllKeys and the KeyCountChanged event raised on each pickup. Four seconds into the
 * level each key appears above its spot and falls into place while its shadow fades in. When the
 * sleepwalker respawns, picked-up keys rejoin the set, fall again and make the door recheck its
 * keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Key : Script
{
    /// <summary>
    /// Static, so it spans all Key instances; a key is added on spawn and removed on pickup or
    /// destroy.
    /// </summary>
    static HashSet<Key> keys = new HashSet<Key>();
    public static event EventHandler<KeyPickupEventArgs> KeyCountChanged;

    public float fallHeight = 10.0f;
    public float fallSpeed = 9.81f;

    /// <summary>
    /// Set once the first drop has started, so that drop happens only once.
    /// </summary>
    private bool firstSpawn;
    private DoorOpener door;
    private Material shadow;
    private Transform shadowTransform;
    private Transform modelTransform;
    private Vector3 shadowStartPosition;
    private EventHandler<SleepwalkerStateChangedEventArgs> handler;
    private bool pickedUp;
    private bool spawning;
    /// <summary>
    /// The resting position taken in Awake: every drop starts fallHeight above it and ends here.
    /// </summary>
    private Vector3 restingPosition;

    void Awake()
    {
        shadowTransform = Transform.FindChild("Container").FindChild("Shadow");
        modelTransform = Transform.FindChild("Container").FindChild("Model");
        shadow = shadowTransform.renderer.material;
        door = GameObject.Find("Door").GetComponent<DoorOpener>();
        restingPosition = Transform.position;
        // Every key's Awake clears all subscribers, so listeners must subscribe after the keys
        // have woken.
        KeyCountChanged = null;

            if(SceneManager.Instance.IsHard)
            {
                keys.Add(this);

                // Hidden until the first drop starts in Update.
                SetVisible(false);
            }
            else
            {
                // Removes both the key object and its shadow object.
                DestroyWithShadow();
            }
    }

    void Start()
    {
        // The delegate is stored so that OnDestroy can unsubscribe the same instance.
        handler = new EventHandler<SleepwalkerStateChangedEventArgs>(SleepwalkerStateChanged);
        SleepwalkerState.StateChanged += handler;

        if(SceneManager.Instance.IsHard)
        {
            // The shadow's world position is saved before any drop moves the key; HandleSpawn pins
            // the shadow there while the key falls.
            shadowStartPosition = shadowTransform.position;
        }
        

    }

    void SleepwalkerStateChanged(object sender, SleepwalkerStateChangedEventArgs e)
    {
        if(e.CurrentState == SleepwalkerState.State.Respawned)
        {
            Spawn();
        }
    }

    void Update()
    {
        if(SceneManager.Instance.IsHard)
        {
            // The shadow's rotation follows the model's, turned by a fixed 90° about x and y.
            Quaternion rotateShadow = Quaternion.Euler(new Vector3(90f, 90f, 0f));

            shadowTransform.rotation = modelTransform.rotation * rotateShadow;

            // The first drop starts once, after 4 seconds of level time.
            if(!firstSpawn && Time.timeSinceLevelLoad > 4f)
            {
                spawning = true;
                Transform.position = restingPosition + Vector3.up * fallHeight;
                SetVisible(true);

                firstSpawn = true;
            }
        }
        
    }

    void SetVisible(bool visible)
    {
        // Opacity is always reset to 0, even when showing the key; HandleSpawn fades it back in as
        // the key drops.
        SetShadowVisibility(0.0f);

        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = visible;
        }
    }

    void DestroyWithShadow()
    {
        Destroy(GameObject);

        Destroy(shadowTransform.gameObject);
    }

    void OnTriggerEnter(Collider collider)
    {
        // Only a collider tagged Sleepwalker picks a key up.
        if (!collider.tag.Equals("Sleepwalker"))
        {
            return;
        }

        Pickup();
    }

    void OnDestroy()
    {
        keys.Remove(this);
        if(handler != null) 
        {
            SleepwalkerState.StateChanged -= handler;
        }
    }

    void Pickup()
    {
        if(pickedUp)
        {
            return;
        }

        Audio.Play();

        SetVisible(false);
        keys.Remove(this);

        pickedUp = true;

        if(KeyCountChanged != null)
        {
            // The count is sent after this key has left the set: with three keys, the first pickup
            // reports 2.
            KeyCountChanged(this, new KeyPickupEventArgs(KeysLeft));
        }
    }

    void Spawn()
    {
        // Keys still lying in place are left alone; only picked-up keys respawn.
        if(!pickedUp)
        {
            return;
        }

        pickedUp = false;

        keys.Add(this);

        Transform.position = restingPosition + Vector3.up * fallHeight;
        SetVisible(true);
        spawning = true;

        // This runs after the key rejoins the set, so the door sees the restored count.
        door.CheckKeys();
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the fall speed does
        // not depend on frame rate.
        HandleSpawn();
    }

    void HandleSpawn()
    {
        if(!spawning)
        {
            return;
        }

        // The key moves at most fallSpeed * deltaTime per step: 9.81 at 0.02 s is about 0.196
        // units, so a drop of 10 units takes about 51 steps.
        Transform.position = Vector3.MoveTowards(Transform.position, restingPosition, fallSpeed * Time.deltaTime);

        shadowTransform.position = shadowStartPosition;

        // Opacity grows with the distance fallen: 10 units above gives 0, 5 above gives 0.5, and
        // resting gives 1.
        float t = 1f - (Transform.position.y - restingPosition.y) / fallHeight;
        SetShadowVisibility(t);

        // The key snaps into place within 0.1 units, which is a squared distance of 0.01.
        if(Vector3.SqrMagnitude(Transform.position - restingPosition) <= 0.01f)
        {
            Transform.position = restingPosition;
            spawning = false;
            SetShadowVisibility(1f);
        }
    }

    void SetShadowVisibility(float t)
    {
        shadow.SetFloat("_Opacity", t);
    }

    public static bool HasAllKeys
    {
        get
        {
            // True when the set is empty, meaning every key has been picked up or none were added.
            return KeysLeft < 1;
        }
    }

    public static int KeysLeft
    {
        get
        {
            return keys.Count;
        }
    }
}

/// <summary>
/// Carries the number of keys still in the set at the moment of a pickup.
/// </summary>
public class KeyPickupEventArgs : EventArgs
{
    public KeyPickupEventArgs(int keysLeft)
    {
        KeysLeft = keysLeft;
    }

    public int KeysLeft { get; private set; }
}
