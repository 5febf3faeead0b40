/*
 * Answers each achievement platform call by writing it to Log.Debug under a "[LogAchievements]"
 * prefix. The only state is the connection flag: ConnectUser sets it and IsConnected returns it.
 */
using System;

namespace Assets.Scripts.Achievements
{
    // Achievement platform that only logs what it is asked to do.
    public class LogAchievements : IAchievementPlatform
    {
        /// <summary>
        /// False until ConnectUser runs; nothing here sets it back to false.
        /// </summary>
        private bool connected;

        /// <summary>
        /// The arguments go through string.Format, so each placeholder in format needs a matching
        /// argument.
        /// </summary>
        private static void LogMessage(string format, params object[] args)
        {
            Log.Debug("[LogAchievements] " + string.Format(format, args));
        }

        public void Initialize()
        {
            LogMessage("Initialize");
        }

        public void ConnectUser()
        {
            connected = true;
            LogMessage("ConnectUser");
        }

        public void GrantAchievement(AchievementType achievement, Action<bool> callback)
        {
            LogMessage("GrantAchievement {0}", achievement);

            // A null callback is skipped. Any other callback is told true at once, though no grant
            // is recorded anywhere.
            if (callback != null)
            {
                callback(true);
            }
        }

        public void IncrementAchievementProgress(AchievementType achievement, float amount)
        {
            LogMessage("IncrementAchievementProgress {0} by {1}", achievement, amount);
        }

        public void SetAchievementProgress(AchievementType achievement, float progress)
        {
            LogMessage("SetAchievementProgress {0} to {1}", achievement, progress);
        }

        public void ShowAchievementsUI()
        {
            LogMessage("ShowAchievementsUI");
        }

        public bool IsConnected()
        {
            return connected;
        }
    }
}
