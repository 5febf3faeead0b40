/*
 * Runs the main menu screen through timers polled in Update. FadeIn opens the eye, starts the
 * model animations and arms two timers, so the buttons fade in and the models become visible one
 * second later. Each button event works only while the buttons report they are available. It then
 * closes the eye, hides the models and stores a delegate in action, which Update runs once
 * MENU_DELAY (0.5 s) has passed. Only one action can be pending, so a second event inside that
 * half second replaces the first one's action and time. Escape goes through the same ExitEvent
 * path as the exit button.
 */
using UnityEngine;
using System;

public class MainMenuGUI : Script
{
    public const string SHOW_CONTROLLER_SCHEME_KEY = "ShowControllerSchemeMenu";
    private const float MENU_DELAY = 0.5f;

    /// <summary>
    /// The first enabled MainMenuButtons that FindObjectsOfType returns, chosen in Awake.
    /// </summary>
    private MainMenuButtons buttons;
    private GameObject eyeSphereObject;
    private EyeFollowCurser eyeFollow;
    private GameObject mainMenuEyeObject;
    private Animation eyeAnimation;
    private GameObject models;
    private bool showControllerSchemeMenu;
    
    public AudioClip openEyeSound;
    public AudioClip closeEyeSound;
    public AudioSource eyeAudioSource;
    
    /// <summary>
    /// fadeInButtonsTime and actionTime hold Mathf.Infinity while idle, and Time.time is never at
    /// or above that.
    /// </summary>
    private float fadeInButtonsTime;
    private float actionTime;
    private Action action;

    private WorldSelectMenu worldSelection;
    public OptionsMenu optionsMenu;
    private ControlSchemeMenu controlSchemeMenu;

    public AudioClip[] audioClips;
    private AudioSource buttonsSource;
    private int lastClip;

    private bool showModels;
    private float showModelsTime;
    
    /// <summary>
    /// Resolves the button set and sibling menus in Awake, before Start and before any button event
    /// can arrive. showModels starts true, so the models are shown after the delay that FadeIn
    /// sets.
    /// </summary>
    private void Awake()
    {
        MainMenuButtons[] possibleButtons = FindObjectsOfType<MainMenuButtons>();
        for(int i = 0; i < possibleButtons.Length; i++)
        {
            if(possibleButtons[i].enabled)
            {
                buttons = possibleButtons[i];
                break;
            }
        }
        worldSelection = GetComponent<WorldSelectMenu>();
        controlSchemeMenu = GetComponent<ControlSchemeMenu>();
        buttonsSource = gameObject.AddComponent<AudioSource>();
        showModels = true;
    }

    void Start()
    {
        eyeSphereObject = GameObject.Find("EyeSphere");
        eyeFollow = eyeSphereObject.GetComponentInChildren<EyeFollowCurser>();
        if(eyeFollow == null)
        {
            Debug.LogError("EyeFollowCurser was not found");
        }
        mainMenuEyeObject = GameObject.Find("mainmenu_eye");
        models = GameObject.Find("ModelContainer");
        eyeAnimation = mainMenuEyeObject.GetComponent<Animation>();

        fadeInButtonsTime = Mathf.Infinity;
        actionTime = Mathf.Infinity;

        FadeIn();
    }
    void Update()
    {
        Screen.showCursor = ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Mouse;
        // This fires once per FadeIn: resetting the time to Infinity stops it repeating every
        // frame.
        if (Time.time >= fadeInButtonsTime)
        {
            buttons.SetAlpha(0f);
            buttons.FadeIn();
            buttons.gameObject.SetActive(true);
            fadeInButtonsTime = Mathf.Infinity;
        }
        if(Time.time >= actionTime)
        {
            // Clearing action after it runs keeps a later timer from replaying it.
            if (action != null)
            {
                action();
                action = null;
            }
            actionTime = Mathf.Infinity;
        }
           
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ExitEvent();
        }
        if(showModels && Time.time > showModelsTime)
        {
            ShowModels();
            showModels = false;
        }
    }

    void StartAnimations()
    {
        Animation[] animations = models.GetComponentsInChildren<Animation>();
        foreach (Animation anim in animations)
        {
            anim.Stop();
            anim.Play();
        } 
    }

    void HideModels()
    {
        SetModelVisibility(false);

    }

    void ShowModels()
    {
        SetModelVisibility(true);
    }

    /// <summary>
    /// Toggles only the renderers, so the models keep animating while hidden and StartAnimations
    /// does not have to restart them.
    /// </summary>
    void SetModelVisibility(bool show)
    {
        Renderer[] renderers = models.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            r.enabled = show;
        }
    }

    /// <summary>
    /// Overwrites only the y of each position and keeps x and z; the scales are set absolutely
    /// rather than multiplied.
    /// </summary>
    void SetBackgroundSizeAndPosition()
    {
        Vector3 newEyeSpherePosition = eyeSphereObject.transform.position;
        newEyeSpherePosition.y = 1.68f;
        eyeSphereObject.transform.position = newEyeSpherePosition;
        eyeSphereObject.transform.localScale = new Vector3(5.610709f, 5.610709f, 5.610709f);

        Vector3 newEyePosition = mainMenuEyeObject.transform.position;
        newEyePosition.y = 1.8f;
        mainMenuEyeObject.transform.position = newEyePosition;
        mainMenuEyeObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

        mainMenuEyeObject.transform.FindChild("Circle_003").renderer.material.mainTextureScale = new Vector2(1f, 0.981f);
    }

    public void ButtonSound()
    {
        if (buttonsSource != null && audioClips != null && audioClips.Length > 0)
        {
            // Random.Range with ints excludes its upper bound, so the offset lies in 0 to length-2
            // and is added to the previous index. For example, with 4 clips and lastClip 2, the
            // offsets 0, 1 and 2 give clips 2, 3 and 0.
            lastClip = (UnityEngine.Random.Range(0, audioClips.Length - 1) + lastClip) % audioClips.Length;
            buttonsSource.clip = audioClips[lastClip];
            buttonsSource.Play();
        }
    }

    public void PlayEvent()
    {
        if (buttons.IsAvailable)
        {
            CloseEye();
            // The flag comes from saved configuration in FadeIn and defaults to true. Until it is
            // cleared, players without a controller see the control scheme menu before world
            // selection.
            if(showControllerSchemeMenu && !ControllerHandler.Instance.ControllerEnabled)
            {
                action = () => 
                {
                    controlSchemeMenu.FadeIn();
                };
            }
            else
            {
                action = () =>
                {
                    worldSelection.Init();
                    worldSelection.FadeIn();
                };
            }
            actionTime = Time.time + MENU_DELAY;
            buttons.PlayEvent();
        }
    }

    public void CreditsEvent()
    {
        if (buttons.IsAvailable)
        {
            CloseEye();
            action = SceneManager.Instance.LoadCredits;
            actionTime = Time.time + MENU_DELAY;
            buttons.CreditsEvent();
        }
    }

    public void OptionsEvent()
    {
        if (buttons.IsAvailable)
        {
            CloseEye();
            buttons.OptionsEvent();
            actionTime = Time.time + MENU_DELAY;
            action = optionsMenu.FadeIn;
        }
    }

    public void ExitEvent()
    {
        if (buttons.IsAvailable)
        {
            CloseEye();
            action = Application.Quit;
            actionTime = Time.time + MENU_DELAY;
            buttons.ExitEvent();
        }
    }

    /// <summary>
    /// Also runs when returning to this menu. It resets the eyeClose speed, reloads the control
    /// scheme flag and re-arms showModels, so the models hidden by CloseEye come back one second
    /// later.
    /// </summary>
    public void FadeIn()
    {
        StartAnimations();
        fadeInButtonsTime = Time.time + 1f;
        eyeFollow.SetState(EyeFollowCurser.MainMenuStates.RecordAnimationOpen);
        eyeAnimation["eyeClose"].speed = 1f;
        eyeAnimation.Play("eyeOpen");
        eyeAudioSource.clip = openEyeSound;
        eyeAudioSource.Play();

        // Added for android
        showControllerSchemeMenu = PersistenceManager.Configuration.GetBool(SHOW_CONTROLLER_SCHEME_KEY, true);

        showModels = true;
        showModelsTime = Time.time + 1f;
    }

    /// <summary>
    /// Called by every button event before its action is scheduled, so the close animation and
    /// sound play during the MENU_DELAY wait.
    /// </summary>
    void CloseEye()
    {
        eyeFollow.SetState(EyeFollowCurser.MainMenuStates.RecordAnimationClose);
        eyeAnimation["eyeClose"].speed = 1f;
        eyeAnimation.Play("eyeClose");
        eyeAudioSource.clip = closeEyeSound;
        eyeAudioSource.Play();

        HideModels();
    }
}
