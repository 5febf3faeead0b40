/*
 * The operations an achievement back end offers: setup, sign-in, granting, incremental or absolute
 * progress, the achievements screen, and connection state.
 */
using System;

namespace Assets.Scripts.Achievements
{
    public interface IAchievementPlatform
    {
        void Initialize();
        void ConnectUser();
        void GrantAchievement(AchievementType achievement, Action<bool> callback);
        void IncrementAchievementProgress(AchievementType achievement, float amount);
        void SetAchievementProgress(AchievementType achievement, float progress);
        void ShowAchievementsUI();
        bool IsConnected();
    }
}
