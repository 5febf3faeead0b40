using UnityEngine;

[RequireComponent (typeof (Transform))]
public class HUDController: Script
{
    public ImageSwapper defaultFastForwardImageSwapper;
    public GameObject fireTVFastForward;
    private GameObject defaultFastForwardImageSwapperGameObject;

    bool hudEnabled;
    bool fastForwardPointerDown;

    GameObject layout; // the handler for the layout

    // Variables that manage the fast forward handle
    Transform fastForwardHandle;
    private Vector3[] fastForwardWorldCorners;
    private RectTransform fastforwardRectTransform;
    private Transform mainCameraTransform;
    private Vector3 fastforwardTutorialOffset;
    
    private Tutorial fastForwardTutorial;
    private float fastforwardTutorialStartTime = 0f;

    private AutomaticCameraIntroMove automaticCameraIntroMove;

    void Start ()
    {
        layout = GetLayout();
        RectTransform layoutRectTransform = layout.GetComponent<RectTransform>();
        layoutRectTransform.anchorMin = layoutRectTransform.anchorMin * GetHudScale() - Vector2.one *(GetHudScale() - 1f);

        automaticCameraIntroMove = Camera.main.GetComponent<AutomaticCameraIntroMove>();
        fastForwardHandle = Camera.main.transform.FindChild("FastForward");
        
        if(fastForwardHandle != null)
        {
            fastForwardWorldCorners = new Vector3[4];

            fastforwardRectTransform = defaultFastForwardImageSwapper.transform.parent.GetComponent<RectTransform>();
            fastforwardTutorialOffset = new Vector3 (-4.2f, -3.5f, 20f);
            mainCameraTransform = Camera.main.transform;

            var fastForwardHandleTutorialObject = GameObject.Find ("Tutorial_FastForward");
            if (fastForwardHandleTutorialObject != null)
            {
                fastForwardTutorial = fastForwardHandleTutorialObject.GetComponent<Tutorial>();
            }
        }
        
        defaultFastForwardImageSwapperGameObject = defaultFastForwardImageSwapper.gameObject;
    }
    
    private static float GetHudScale()
    {
        return GlobalVariables.isAndroidTV ? 1 : 1.5f;
    }

    private GameObject GetLayout()
    {
        string name;

        #if UNITY_ANDROID
        name = "Android TV Layout";
        #elif UNITY_WEBGL
        name = "Keyboard Layout";
        #else
        name = "Default Layout";
        #endif

        Transform parent = GetComponent<Transform>();
        return parent.FindChild(name).gameObject;
    }

    public bool Enabled
    {
        get
        {
            return hudEnabled;
        }
        set
        {
            if(hudEnabled != value)
            {
                hudEnabled = value;
                layout.SetActive(Enabled);
            }
        }
    }

    public void FastForwardPointerDown()
    {
        fastForwardPointerDown = true;
    }

    public void FastForwardPointerUp()
    {
        fastForwardPointerDown = false;
    }

    void UpdateFastForward()
    {
        bool fastForward = (!TimeManager.IsPaused) && Enabled && (fastForwardPointerDown || ControllerHandler.GetFastForward());
        SetFastForwardGUI(fastForward);
        TimeManager.FastForward = fastForward;
    }

    private void SetFastForwardGUI(bool fastForward)
    {
        // Flash the indicator to make the player push the button sometimes.
        if (!fastForward && (fastForwardTutorial != null) && (fastForwardTutorial.isActive))
        {
            fastForward = FlashFastForwardButton();
        }

        if (GlobalVariables.isAndroidTV)
        {
            this.defaultFastForwardImageSwapperGameObject.SetActive(fastForward);
        }

        defaultFastForwardImageSwapper.SetImage(fastForward ? 1 : 0);
    }

    private bool FlashFastForwardButton()
    {
        return (((Time.time - fastforwardTutorialStartTime) % 2) < 1);
    }

    private bool isPauseButtonDown = false;
    public bool PlayerLock()
    {
        return TimeManager.FastForward || isPauseButtonDown;
    }

    void Update ()
    {
        Screen.showCursor = ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Mouse;
        SkipIntroMove ();

        switch(WorldState.CurrentState)
        {
            case WorldState.State.Playing:
            case WorldState.State.ShortPause:
                Enabled = true;
                break;
            default:
                Enabled = false;
                break;
        }
        UpdateFastForward ();

        MoveFastForwardHandle();

        if(fastforwardTutorialStartTime == 0f
            && fastForwardTutorial != null
            && fastForwardTutorial.isActive)
        {
            fastforwardTutorialStartTime = Time.time;
        }
    }

    private void MoveFastForwardHandle()
    {
        if(fastForwardHandle == null)
        {
            return;
        }
        
        fastforwardRectTransform.GetWorldCorners(fastForwardWorldCorners);
        var corner = fastForwardWorldCorners[0];
        fastForwardHandle.position = Camera.main.ScreenToWorldPoint(corner) + mainCameraTransform.rotation * fastforwardTutorialOffset;
    }

    void SkipIntroMove ()
    {        
        if (WorldState.CurrentState != WorldState.State.Intro) 
        {
            return;
        }
        
        if (Input.GetButtonDown ("Skip") || SceneManager.Instance.IsCredits || automaticCameraIntroMove.Done) 
        {
            if (TutorialManager.Instance != null && TutorialManager.Instance.introTutorial != null) 
            {
                WorldState.SetState (WorldState.State.EarlyTutorial);
                TutorialManager.Instance.StartIntroTutorial ();
            } 
            else 
            {
                TutorialManager.StartPreplay ();
            }
        }
    }

    public void PauseButtonDownEvent()
    {
        isPauseButtonDown = true;
    }

    public void PauseButtonUpEvent()
    {
        isPauseButtonDown = false;
    }
}
