/*
 * Routes achievement requests from game code to one IAchievementPlatform backend, held by a
 * singleton component that persists across scenes. The Instance getter finds a manager already in
 * the scene or creates a new GameObject for one. It then runs Initialize, which creates the Google
 * Play Game Services platform, records the mode, keeps the object across scene loads and
 * initializes the platform. Start handles a manager placed in the scene and removes the component
 * if another one already holds the singleton. Each public call first checks that a platform
 * exists; if none does, it logs and does nothing, and IsConnected returns false.
 */
using System;
using Assets.Scripts.Achievements;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Set by EnsureExistence or by Start, whichever runs first. Both run Initialize on the manager
    /// they store.
    /// </summary>
    private static AchievementManager instance = null;

    // Singleton instance.
    public static AchievementManager Instance
    {
        get
        {
            EnsureExistence();
            return instance;
        }
    }

    private static void EnsureExistence()
    {
        if (instance == null)
        {
            // A manager already in the scene is adopted before a new one is created. This covers
            // one whose Start has not run yet; when its Start does run, it finds itself stored and
            // does nothing.
            var manager = FindObjectOfType<AchievementManager>();

            if (manager == null)
            {
                GameObject managerInstance = new GameObject("AchievementManager", typeof(AchievementManager));
                manager = managerInstance.GetComponent<AchievementManager>();
            }
            
            instance = manager;
            manager.Initialize();
        }
    }

    // Unity initializer.
    // 
    // Initialize the singleton.
    //
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            this.Initialize();
        }
        else if (instance != this)
        {
            Debug.LogWarning("Multiple Achievement Managers in scene.");
            // Only the extra component is destroyed; its GameObject stays.
            Destroy(this);
        }
    }

    private IAchievementPlatform platform;
    public AchievementPlatformMode AchievementPlatform
    {
        get; private set;
    }

    /// <summary>
    /// Guard shared by every public call. It returns false and logs when Initialize has not run.
    /// </summary>
    private bool CheckPlatform()
    {
        if (platform == null)
        {
            LogMessage("No Platform active!");
            return false;
        }
        return true;
    }

    private static void LogMessage(string format, params object[] args)
    {
        // Prefixes each message so this manager's lines can be told apart in the debug log.
        Log.Debug("[AchievementManager] " + string.Format(format, args));
    }
    //
    // Calls "ConnectUser" on platform.
    //
    public void ConnectUser()
    {
        if (CheckPlatform())
        {
            platform.ConnectUser();
        }
    }

    //
    // Calls "GrantAchievement" on platform.
    //
    public void ActivateAchievement(AchievementType achievement, Action<bool> callback = null)
    {
        if (CheckPlatform())
        {
            platform.GrantAchievement(achievement, callback);
        }
    }

    //
    // Calls "IncrementAchievementProgress" on platform
    //
    public void IncreaseAchievementProgress(AchievementType achievement, float amount)
    {
        if (CheckPlatform())
        {
            platform.IncrementAchievementProgress(achievement, amount);
        }
    }

    //
    // Calls "SetAchievementProgress" on platform
    //
    public void SetAchievementProgress(AchievementType achievement, float progress)
    {
        if (CheckPlatform())
        {
            platform.SetAchievementProgress(achievement, progress);
        }
    }

    //
    // Calls "ShowAchievementsUI" on platform.
    //
    public void ShowAchievementsUI()
    {
        if (CheckPlatform())
        {
            platform.ShowAchievementsUI();
        }
    }


    //
    // Calls "IsConnected" on platform.
    //
    public bool IsConnected()
    {
        if (CheckPlatform())
        {
            return platform.IsConnected();
        }
        return false;
    }


    // Initializes the manager.
    private void Initialize()
    {
        platform = null;
        AchievementPlatform = AchievementPlatformMode.None;
        // Choose a platform and initialize it.
        platform = new GooglePlayGameServicesAchievements();
        AchievementPlatform = AchievementPlatformMode.GooglePlayGameServices;
        if (platform == null)
        {
            platform = new LogAchievements();
            AchievementPlatform = AchievementPlatformMode.Logger;
        }

        // Make sure it doesn't get destroyed on scene change.
        DontDestroyOnLoad(this);

        platform.Initialize();
    }
}
