/*
 * Does one-time startup work: keeps the screen awake, warms up shaders, makes sure QualityManager
 * exists, connects achievements, detects Android TV, applies the stored virtual controller and
 * audio settings, and hides the cursor. Update then counts frames and asks SceneManager for the
 * next scene once waitFrames frames have passed.
 */
using UnityEngine;

public class InitializeGame : MonoBehaviour
{
    const float DEFAULT_STEAM_INIT_DELAY = 0f;

    public static string VIRTUAL_CONTROLLER_KEY = "VirtualController";
    public static string AUDIO_KEY = "Audio";

    /// <summary>
    /// With 0, the load request is made on the first Update; the condition then stays true, so the
    /// call repeats every frame until this object goes away.
    /// </summary>
    public int waitFrames = 0;
    int frame;

    void Start()
	{
        frame = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Shader.WarmupAllShaders();
		
		QualityManager.EnsureExistence();

        AchievementManager.Instance.ConnectUser();

        #if UNITY_ANDROID && !UNITY_EDITOR
        GlobalVariables.isAndroidTV = IsAndroidTV();
        #endif
        ControllerHandler.useVirtualJoystick = PersistenceManager.Configuration.GetBool(VIRTUAL_CONTROLLER_KEY, false);

        // Audio defaults to on, and ToggleSound is called only when the stored value is false.
        bool audio = PersistenceManager.Configuration.GetBool(AUDIO_KEY, true);
        if (!audio)
        {
            AudioManager.ToggleSound();
        }

        Screen.showCursor = false;
    }

    void Update()
    {
        frame++;
        if (frame >= waitFrames)
        {
            SceneManager.Instance.LoadSerialKeyOrMenu();       
        }
    }

	bool IsAndroidTV()
	{
		AndroidJavaObject activity = GetActivity();
		
		// Calls Android's getSystemService with "uimode" to get the UiModeManager, then reads its
		// current mode type.
		AndroidJavaObject uiModeManager = activity.Call<AndroidJavaObject>("getSystemService", "uimode");
		int currentMode = uiModeManager.Call<int>("getCurrentModeType");
        return currentMode == 4; //UI_MODE_TYPE_TELEVISION = 4)
		
	}
	
	AndroidJavaObject GetActivity()
	{
		// The AndroidJavaClass handle is disposed on leaving the using block, while the returned
		// activity object is not.
		using (AndroidJavaClass unityplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			return unityplayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

    bool SkipPressed()
    {
        return Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Space) || ControllerHandler.GetPause() || ControllerHandler.GetBack();
    }

    bool SteamReady()
    {
        return true;
    }
}
