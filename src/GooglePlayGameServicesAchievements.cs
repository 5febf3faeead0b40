/*
 * Implements IAchievementPlatform over Unity's Social API and keeps a cache of each achievement's
 * percent, keyed by the type AchievementProgress gives. ConnectUser authenticates, and on success
 * it fills the cache with the progress the service already holds. GrantAchievement reports 100
 * percent and SetAchievementProgress reports the given percent. IncrementAchievementProgress adds
 * the amount to the cached percent and reports the sum. Every report goes through Report, which
 * caps the percent at 100, updates the cache, logs the service's answer and passes it to an
 * optional callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Achievements
{
    // Google Play Games achievements through Unity's Social API (the active social platform on the device).
    public class GooglePlayGameServicesAchievements : IAchievementPlatform
    {
        // Social only sets progress, so increments start from the progress the service reported at sign-in.
        private readonly Dictionary<AchievementType, AchievementProgress> achievements = new Dictionary<AchievementType, AchievementProgress>();

        private static void LogMessage(string format, params object[] args)
        {
            Log.Debug("[GooglePlayGameServicesAchievements] " + string.Format(format, args));
        }

        public void Initialize()
        {
            LogMessage("Initialize");
        }

        public void ConnectUser()
        {
            // The callback runs later, when the platform answers, so the cache stays empty until
            // sign-in and loading finish.
            Social.localUser.Authenticate(success =>
            {
                LogMessage("Authentication {0}", success ? "succeeded" : "failed");

                if (success)
                {
                    Social.LoadAchievements(loaded =>
                    {
                        foreach (var achievement in loaded)
                        {
                            // Social gives percentCompleted as a double, and the cast turns it
                            // into the float the cache holds.
                            var progress = new AchievementProgress(achievement.id, (float)achievement.percentCompleted);
                            achievements[progress.AchievementType] = progress;
                        }
                    });
                }
            });
        }

        public void GrantAchievement(AchievementType achievement, Action<bool> callback)
        {
            Report(achievement, 100f, callback);
        }

        public void IncrementAchievementProgress(AchievementType achievement, float amount)
        {
            AchievementProgress progress;
            // Example: with 40 cached, an amount of 4 reports 44, while with nothing cached it
            // reports just 4.
            SetAchievementProgress(achievement, (achievements.TryGetValue(achievement, out progress) ? progress.Progress : 0f) + amount);
        }

        public void SetAchievementProgress(AchievementType achievement, float progress)
        {
            Report(achievement, progress, null);
        }

        public void ShowAchievementsUI()
        {
            Social.ShowAchievementsUI();
        }

        public bool IsConnected()
        {
            return Social.localUser.authenticated;
        }

        private void Report(AchievementType achievement, float percent, Action<bool> callback)
        {
            // Example: 96 plus an increment of 8 reports 100, not 104.
            var progress = new AchievementProgress(achievement, Mathf.Min(percent, 100f));
            // The cache takes the new value at once, whether or not the report then succeeds.
            achievements[achievement] = progress;

            Social.ReportProgress(progress.AchievementIdentifer, progress.Progress, success =>
            {
                LogMessage("Reported {0} at {1}%: {2}", achievement, progress.Progress, success);

                if (callback != null)
                {
                    callback(success);
                }
            });
        }
    }
}
