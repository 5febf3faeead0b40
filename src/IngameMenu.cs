using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IngameMenu : MonoBehaviour 
{
    public float animationTime = 0.5f;
    const string BAR = "Bar";
    const string AVAILABLE = "Bar/Available";
    const string SPACE = "Bar/Available/Space";
    const string LAYOUT = "Bar/Horizontal Layout";

    public AudioClip[] buttonSounds;
    public AudioClip nextLevelSound;

    public Color barFlashColor1;
    public Color barFlashColor2;

    private float speed;
    private float nextLevelMenuOpenTime;
    private RectTransform cachedTransform;

    private GameObject bar;
    private RectTransform barTransform;
    private Image barImage;
    private Color barColor;
    
    struct MenuStructure
    {
        public string name;
        public string[] buttons;
        public List<Transform> transforms;
        public GameObject mainButton;

        public MenuStructure(string name, string[] buttons, List<Transform> transforms, GameObject mainButton)
        {
            this.name = name;
            this.buttons = buttons;
            this.transforms = transforms;
            this.mainButton = mainButton;
        }
    }

    static string[] PAUSE_MENU = new string[]{"Retry Button", "Main Menu Button", "Sound Button", "Virtual Controller Button"};
    static string[] NEXT_LEVEL = new string[]{"Next Level Button"};
    static string[] RETRY = new string[]{"Main Menu Button", "Retry Button"};
    MenuStructure pauseMenu, retryMenu, nextLevelMenu;

    List<Transform> spaces;
    Transform layout;
    Transform available;
    GameObject space;

    private bool isMoving;
    private float barT;
    private float barStartingPosition;
    private float currentBarTargetPositionFactor;
    private float optionsBarTargetPositionFactor;
    private float nextLevelBarTargetPositionFactor;
    
    AudioSource buttonAudioSource;
    AudioSource nextLevelAudioSource;

    private bool shown = false;
    private bool initialized = false;

    private MenuStructure currentMenuStructure;

    void Start()
    {
        if(GlobalVariables.isAndroidTV)
            IngameMenu.PAUSE_MENU = new string[]{"Retry Button", "Main Menu Button", "Show Controls Button", "Sound Button"};

        speed = 1 / animationTime;
        cachedTransform = GetComponent<RectTransform>();

        barTransform = cachedTransform.GetChild(BAR).GetComponent<RectTransform>();
        bar = barTransform.gameObject;
        barImage = bar.GetComponent<Image>();
        barColor = barImage.color;
        barStartingPosition = 0f;
        optionsBarTargetPositionFactor = barTransform.position.y / Screen.height;
        nextLevelBarTargetPositionFactor = optionsBarTargetPositionFactor * 0.5f;

        layout = cachedTransform.FindChild(LAYOUT);
        space = cachedTransform.FindChild(SPACE).gameObject;
        available = cachedTransform.FindChild(AVAILABLE);

        buttonAudioSource = gameObject.AddComponent<AudioSource>();
        nextLevelAudioSource = gameObject.AddComponent<AudioSource>();
        nextLevelAudioSource.clip = nextLevelSound;

        spaces = new List<Transform>();
        CreateMenus();
        initialized = true;
    }

    void CreateMenus()
    {
        pauseMenu = CreateMenu("PauseMenu", PAUSE_MENU, PAUSE_MENU[0]);
        retryMenu = CreateMenu("RetryMenu", RETRY, RETRY[1]);
        nextLevelMenu = CreateMenu("NextLevel", NEXT_LEVEL, NEXT_LEVEL[0]);
    }

    MenuStructure CreateMenu(string name, string[] buttons, string mainButtonString)
    {
        List<Transform> transforms = new List<Transform>();
        GameObject mainButton = null;
        for (int i = 0; i < buttons.Length; i++)
        {
            transforms.Add(GetSpace(i));
            var button = available.GetChild(buttons[i]);
            transforms.Add(button);
            if(buttons[i] == mainButtonString)
            {
                mainButton = button.gameObject;
            }
        }
        transforms.Add(GetSpace(buttons.Length));

        return new MenuStructure(name, buttons, transforms, mainButton);
    }

    Transform GetSpace(int index)
    {
        while(index >= spaces.Count)
        {
            Transform spaceTransform = ((GameObject)Instantiate(space)).transform;
            spaceTransform.SetParent(available, true);
            spaces.Add(spaceTransform);
        }
        return spaces[index];
    }

    public bool MenuShown
    {
        get
        {
            return shown;
        }
        set
        {
            if(value)
                OpenMenu();
            else
                CloseIngameMenu();
        }
    }

    public void OpenMenu()
    {
        if (!SceneManager.Instance.IsCredits)
        {
            currentBarTargetPositionFactor = optionsBarTargetPositionFactor;
            Open(pauseMenu);
        }
    }
    
    void OpenNextLevel()
    {
        currentBarTargetPositionFactor = nextLevelBarTargetPositionFactor;
        nextLevelMenuOpenTime = Time.time;
        Open(nextLevelMenu);
    }

    public void OpenRetry()
    {
        currentBarTargetPositionFactor = optionsBarTargetPositionFactor;
        Open(retryMenu);
    }

    void Open(MenuStructure menuStructure)
    {
        if(!initialized)
            return;
        if(shown)
        {
            CloseIngameMenu();
        }

        barTransform.position = barTransform.position.ReplaceY(barStartingPosition);

        AddButtons(menuStructure.transforms.ToArray());

        currentMenuStructure = menuStructure;

        bar.SetActive(true);

        barT = 0f;
        isMoving = true;

        shown = true;
    }

    public void CloseIngameMenu()
    {
        if(!initialized)
            return;

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(currentMenuStructure.mainButton);
        EventSystem.current.SetSelectedGameObject(null);

        bar.SetActive(false);
        barImage.color = barColor;

        RemoveButtons();
        isMoving = false;

        shown = false;
    }

    void RemoveButtons()
    {
        while(layout.childCount > 0)
        {
            layout.GetChild(0).SetParent(available, true);
        }
    }

    void AddButtons(Transform[] transforms)
    {
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].SetParent(layout, true);
        }
    }

    void Update()
    {
        HandleNextDream();
        HandleDisable();
        HandleRetry();
        if(MenuShown)
        {
            if(!isMoving && currentMenuStructure.name == nextLevelMenu.name && Time.time - nextLevelMenuOpenTime > 2.5f)
            {
                barImage.color = Color.Lerp(barFlashColor1, barFlashColor2, Mathf.PingPong(Time.time - nextLevelMenuOpenTime - 2.5f, 1f));
            }

            bool changeButton = true;
            if (ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Controller ||
                ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Keyboard)
            {
                if (EventSystem.current.currentSelectedGameObject != null)
                {
                    for (int i = 0; i < currentMenuStructure.buttons.Length; i++)
                    {
                        if (EventSystem.current.currentSelectedGameObject.name == currentMenuStructure.buttons[i])
                        {
                            changeButton = false;
                            break;
                        }
                    }
                }

                if (changeButton)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                    EventSystem.current.SetSelectedGameObject(currentMenuStructure.mainButton);
                }
            }
        }
        Move();
    }
    
    void HandleRetry()
    {
        switch(WorldState.CurrentState)
        {
            case WorldState.State.GameOver:
                if(!MenuShown)
                {
                    OpenRetry();
                }
                break;
        }
    }

    void HandleNextDream()
    {
        if(SceneManager.Instance.IsCredits)
            return;
        if(MenuShown)
            return;

        switch(WorldState.CurrentState)
        {
        case WorldState.State.Outro:
        case WorldState.State.YouWin:
            OpenNextLevel();
            break;
        }
    }

    void HandleDisable()
    {
        switch(WorldState.CurrentState)
        {
        case WorldState.State.FadeOut:
            bar.SetActive(false);
            break;
        }
    }

    #if UNITY_STANDALONE || UNITY_EDITOR
    public void PlayButtonSound()
    {
        if (buttonSounds != null && buttonSounds.Length > 0 && buttonAudioSource != null)
        {
            buttonAudioSource.clip = buttonSounds[UnityEngine.Random.Range(0, buttonSounds.Length)];
            buttonAudioSource.Play();
        }
    }
    #endif

    public void MainMenu()
    {
        TimeManager.MenuPause = false;
        SceneManager.Instance.LoadMenu();
    }

    public void Retry()
    {
        TimeManager.MenuPause = false;
        SceneManager.Instance.ReloadCurrentLevel();
        AchievementUnlocker.IncreaseRetryAmount();
    }

    public bool SoundEnabled
    {
        get
        {
            return AudioManager.active;
        }
        set
        {
            if (!initialized)
                return;
            if (AudioManager.active != value)
            {
                AudioManager.ToggleSound();
            }
        }
    }

    // Added for mobile
    public bool VirtualControllerEnabled
    {
        get
        {
            return ControllerHandler.useVirtualJoystick;
        }
        set
        {
            ControllerHandler.useVirtualJoystick = value;
        }
    }

    public void NextLevel()
    {
        CutOffAllSounds();
        WorldState.SetState(WorldState.State.FadeOut);
        nextLevelAudioSource.Play();
    }

    void CutOffAllSounds()
    {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach(AudioSource audioSource in audioSources)
        {
            if(audioSource != nextLevelAudioSource)
            {
                audioSource.volume = 0f;
            }
        }
    }

    void Move()
    {
        if(isMoving)
        {
            barT = Mathf.MoveTowards(barT, 1, speed * Time.unscaledDeltaTime);
            barTransform.position = barTransform.position.ReplaceY(Mathf.Lerp(barStartingPosition, currentBarTargetPositionFactor * Screen.height, barT));
            isMoving = barT < 1;
        }
    }

}
