/*
 * Holds the game's graphics quality choices in a lazily created singleton that survives scene
 * loads. Instance or Start runs Initialize once. Initialize fixes the platform as Android, decides
 * whether image effects are usable, derives three Android resolutions from the screen and loads
 * saved choices. Setters apply anti-aliasing or resolution at once, while SaveSettings only marks
 * a write that Update performs. OnApplicationQuit maps the anti-aliasing choice onto a named
 * quality level for Android and FireTV.
 */
using UnityEngine;

public class QualityManager : Script
{
    public enum AntiAliasingAmount
    {
        None,
        X2,
        X4,
        X8
    }

    public enum AndroidResolutionAmount
    {
        Low,
        Medium,
        Full
    }

    private enum QualitySetting
    {
        ImageEffects,
        Antialiasing,
        ScreenHeight,
        ScreenWidth,
        FullScreen,               
        VSync,
        TargetFrameRate,
        AndroidResolution
    }

    private enum UsedSystem
    {
        Android,
        PC,
        iOS,
        Vita,
        FireTV,
        WindowsStore,
        Other
    }

    /// <summary>
    /// SetAndroidResolutions fills these from the screen at initialization, and AndroidResolution
    /// picks one of them.
    /// </summary>
    private Resolution lowAndroidResolution;
    private Resolution mediumAndroidResolution;
    private Resolution fullAndroidResolution;

    private UsedSystem usedSystem;
    private bool useImageEffects;
    /// <summary>
    /// Set by SaveSettings and cleared by Update after writing, so several saves in one frame
    /// produce a single write.
    /// </summary>
    private bool readyToSave;

    // Supported Features
    private bool bloomEnabled;
    private bool colorCorrectionCurvesEnabled;
    private bool highQualityVignettingEnabled;
    /// <summary>
    /// This is the only effect flag not gated by useImageEffects and the only one on by default.
    /// </summary>
    private bool lowQualityVignettingEnabled = true;
    private AntiAliasingAmount traditionalAntiAliasingAmount;
    private AndroidResolutionAmount androidResolution;

    /// <summary>
    /// Device model and graphics device names that UseImageEffects also accepts; both lists start
    /// empty.
    /// </summary>
    private string[] supportedDevices = new string[0];
    private string[] supportedGraphicsDevices = new string[0];

    private static QualityManager instance = null;
    public static QualityManager Instance
    {
        get
        {
            EnsureExistence();
            return instance;
        }
    }

    public bool Bloom
    {
        // The setter stores the choice unchanged, but the getter reports false while image effects
        // are unusable, so a stored true can read back as false.
        get { return useImageEffects && bloomEnabled; }
        set { bloomEnabled = value; }
    }

    public bool ColorCorrectionCurvesEnabled
    {
        get { return useImageEffects && colorCorrectionCurvesEnabled; }
        set { colorCorrectionCurvesEnabled = value; }
    }

    public bool HighQualityVignettingEnabled
    {
        get { return useImageEffects && highQualityVignettingEnabled; }
        set { highQualityVignettingEnabled = value; }
    }

    public bool LowQualityVignettingEnabled
    {
        get { return lowQualityVignettingEnabled; }
        set { lowQualityVignettingEnabled = value; }
    }

    public bool ImageEffectsEnabled
    {
        // Low-quality vignetting is left out, so only the gated effects make this true.
        get { return HighQualityVignettingEnabled || ColorCorrectionCurvesEnabled || Bloom; }
    }

    public AntiAliasingAmount AntiAliasing
    {
        get { return traditionalAntiAliasingAmount; }
        set
        {
            traditionalAntiAliasingAmount = value;

            // On Android and FireTV the value is only stored; OnApplicationQuit applies it through
            // a quality level instead.
            if (usedSystem != UsedSystem.Android && usedSystem != UsedSystem.FireTV)
            {
                switch (traditionalAntiAliasingAmount)
                {
                    case AntiAliasingAmount.None:
                        QualitySettings.antiAliasing = 0;
                        break;
                    case AntiAliasingAmount.X2:
                        QualitySettings.antiAliasing = 2;
                        break;
                    case AntiAliasingAmount.X4:
                        QualitySettings.antiAliasing = 4;
                        break;
                    case AntiAliasingAmount.X8:
                        QualitySettings.antiAliasing = 8;
                        break;
                }
            }
        }
    }

    public AndroidResolutionAmount AndroidResolution
    {
        get { return androidResolution; }
        set
        {
            androidResolution = value;

            Resolution resolution;

            switch (androidResolution)
            {
                case AndroidResolutionAmount.Low:
                    resolution = lowAndroidResolution;
                    break;
                case AndroidResolutionAmount.Medium:
                    resolution = mediumAndroidResolution;
                    break;
                case AndroidResolutionAmount.Full:
                default:
                    resolution = fullAndroidResolution;
                    break;
            }

            // Keeps the current full-screen state and changes only the dimensions.
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
            Log.Debug("Setting android resolution to " + resolution.height + "," + resolution.width + "(" + androidResolution + ")");
        }
    }

    public void ToogleAllFilters(bool enabled)
    {
        Bloom = enabled;
        ColorCorrectionCurvesEnabled = enabled;
        HighQualityVignettingEnabled = enabled;
    }

    public static void EnsureExistence()
    {
        if (instance != null)
        {
            return;
        }

        // An existing manager in the scene is adopted before a new one is created. Either way
        // Initialize runs at once, so Start on that object finds instance already set and does
        // nothing.
        QualityManager foundManager = FindObjectOfType<QualityManager>();

        if (foundManager == null)
        {
            GameObject gameObject = new GameObject("QualityManager", typeof(QualityManager));
            foundManager = gameObject.GetComponent<QualityManager>();
        }

        instance = foundManager;
        foundManager.Initialize();
    }

    private void Initialize()
    {
        // Keeps the manager across scene loads, so duplicates found later in Start remove
        // themselves.
        DontDestroyOnLoad(this);
        // The platform is fixed here, so every platform branch elsewhere follows the Android path.
        usedSystem = UsedSystem.Android;
        useImageEffects = UseImageEffects();
        SetAndroidResolutions();

        // Saved settings are read only when image effects are usable; otherwise every choice keeps
        // its field default.
        if (useImageEffects)
        {
            LoadSettings();
        }
    }

    private void SetAndroidResolutions()
    {
        fullAndroidResolution = Screen.currentResolution;

        mediumAndroidResolution = new Resolution();
        // Scaling each side by the square root of one half halves the pixel count: 1920x1080 gives
        // 1358x764 for medium and 960x540 for low.
        mediumAndroidResolution.height = Mathf.RoundToInt(fullAndroidResolution.height * Mathf.Pow(0.5f, 0.5f));
        mediumAndroidResolution.width = Mathf.RoundToInt(fullAndroidResolution.width * Mathf.Pow(0.5f, 0.5f));

        lowAndroidResolution = new Resolution();
        lowAndroidResolution.height = Mathf.RoundToInt(fullAndroidResolution.height * 0.5f);
        lowAndroidResolution.width = Mathf.RoundToInt(fullAndroidResolution.width * 0.5f);
    }

    public void SaveSettings()
    {
        readyToSave = true;
    }

    private void WriteSave()
    {
        PersistenceManager.Configuration.SetBool(QualitySetting.ImageEffects, ImageEffectsEnabled);
        PersistenceManager.Configuration.SetInt(QualitySetting.Antialiasing, (int)AntiAliasing);

        if (usedSystem == UsedSystem.Android)
        {
            PersistenceManager.Configuration.SetInt(QualitySetting.AndroidResolution, (int)AndroidResolution);
        }

        if (usedSystem == UsedSystem.PC)
        {
            PersistenceManager.Configuration.SetInt(QualitySetting.ScreenHeight, Screen.height);
            PersistenceManager.Configuration.SetInt(QualitySetting.ScreenWidth, Screen.width);
            PersistenceManager.Configuration.SetBool(QualitySetting.FullScreen, Screen.fullScreen);
            // Only a count of exactly 1 is stored as on; a count of 2 is saved as 0.
            PersistenceManager.Configuration.SetInt(QualitySetting.VSync, QualitySettings.vSyncCount == 1 ? 1 : 0);
        }

        PersistenceManager.Configuration.Save();
    }

    private void LoadSettings()
    {
        // When nothing is stored, Android defaults to effects off and no anti-aliasing; other
        // platforms default to effects on and X8.
        int imageEffects = PersistenceManager.Configuration.GetInt(QualitySetting.ImageEffects, usedSystem == UsedSystem.Android ? 0 : 1);
        // FireTV and iOS ignore the stored value and always use 1, which the enum maps to X2.
        int antiAliasing = usedSystem == UsedSystem.FireTV || usedSystem == UsedSystem.iOS ? 1 : PersistenceManager.Configuration.GetInt(QualitySetting.Antialiasing, usedSystem == UsedSystem.Android ? 0 : 3);

        ToogleAllFilters(imageEffects == 1);
        // The stored integer is cast straight to the enum, in the declared order None, X2, X4, X8.
        AntiAliasing = (AntiAliasingAmount)antiAliasing;

        if (usedSystem == UsedSystem.Android)
        {
            // With no stored value, the full resolution is used.
            AndroidResolution = (AndroidResolutionAmount)PersistenceManager.Configuration.GetInt(QualitySetting.AndroidResolution, (int)AndroidResolutionAmount.Full);
        }

        if (usedSystem == UsedSystem.PC)
        {
            int screenHeight = PersistenceManager.Configuration.GetInt(QualitySetting.ScreenHeight, Screen.height);
            int screenWidth = PersistenceManager.Configuration.GetInt(QualitySetting.ScreenWidth, Screen.width);
            bool fullScreen = PersistenceManager.Configuration.GetBool(QualitySetting.FullScreen, Screen.fullScreen);

            Screen.SetResolution(screenWidth, screenHeight, fullScreen);

            QualitySettings.vSyncCount = PersistenceManager.Configuration.GetInt(QualitySetting.VSync, QualitySettings.vSyncCount);

            int targetFrameRate = PersistenceManager.Configuration.GetInt(QualitySetting.TargetFrameRate, -1);

            // -1 marks a missing entry, which is replaced by 60 and recorded in the configuration.
            if (targetFrameRate == -1)
            {
                targetFrameRate = 60;
                PersistenceManager.Configuration.SetInt(QualitySetting.TargetFrameRate, targetFrameRate);
            }

            Application.targetFrameRate = targetFrameRate;
        }
    }

    private void Start()
    {
        // A manager already set up through Instance skips both branches; a second manager removes
        // only its own component.
        if (instance == null)
        {
            instance = this;
            Initialize();
        }
        else if (instance != this)
        {
            Debug.LogWarning("Multiple Quality Managers in scene.");
            Destroy(this);
        }
    }

    private void Update()
    {
        if (readyToSave)
        {
            WriteSave();
            readyToSave = false;
        }
    }

    private void OnApplicationQuit()
    {
        // Since FireTV crashes when traditional antialiasing is used, set when exiting.
        if (usedSystem == UsedSystem.Android || usedSystem == UsedSystem.FireTV)
        {
            // The quality level is looked up by name; if none matches, the current level stays.
            var levels = QualitySettings.names;
            string levelString;

            switch (traditionalAntiAliasingAmount)
            {
                case AntiAliasingAmount.None:
                    levelString = "AndroidAAX0";
                    break;
                case AntiAliasingAmount.X2:
                    levelString = "AndroidAAX2";
                    break;
                case AntiAliasingAmount.X4:
                    levelString = "AndroidAAX4";
                    break;
                case AntiAliasingAmount.X8:
                    levelString = "AndroidAAX8";
                    break;
                default:
                    levelString = "AndroidAAX0";
                    break;
            }

            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i] == levelString)
                {
                    QualitySettings.SetQualityLevel(i);
                    Log.Debug("Setting quality level to " + levels[i]);
                    break;
                }
            }

            PersistenceManager.Configuration.SetInt(QualitySetting.Antialiasing, (int)AntiAliasing);
        }
    }

    private bool UseImageEffects()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            return false;
        }

        // These platforms need only the system's image-effect support; any other platform must
        // also match a listed device or graphics device.
        if (usedSystem == UsedSystem.PC || usedSystem == UsedSystem.Android || usedSystem == UsedSystem.Vita || usedSystem == UsedSystem.FireTV || usedSystem == UsedSystem.WindowsStore)
        {
            return true;
        }

        string device = SystemInfo.deviceModel;
        for (int i = 0; i < supportedDevices.Length; i++)
        {
            if (supportedDevices[i] == device)
            {
                return true;
            }
        }

        string graphicsDevice = SystemInfo.graphicsDeviceName;
        for (int i = 0; i < supportedGraphicsDevices.Length; i++)
        {
            if (supportedGraphicsDevices[i] == graphicsDevice)
            {
                return true;
            }
        }

        return false;
    }
}
