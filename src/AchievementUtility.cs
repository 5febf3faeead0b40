/*
 * Converts between achievement types and Google Play Games identifier strings through one fixed
 * table, so both directions agree.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Achievements
{
    public static class AchievementUtility
    {
        // The achievement identifiers of the Google Play Games console.
        private static readonly Dictionary<AchievementType, string> IDENTIFIERS = new Dictionary<AchievementType, string>
        {
            { AchievementType.NoTimeToExplain, "CgkI5dK7uJ0VEAIQAQ" },
            { AchievementType.NowYouAreThinkingWith, "CgkI5dK7uJ0VEAIQAg" },
            { AchievementType.NeverGiveUp, "CgkI5dK7uJ0VEAIQAw" }
        };

        public static AchievementType ToAchievementType(string identifier)
        {
            // First throws InvalidOperationException when no entry has this identifier.
            return IDENTIFIERS.First(pair => pair.Value == identifier).Key;
        }

        public static string ToIdentifier(AchievementType type)
        {
            // The indexer throws KeyNotFoundException for a type the table lacks.
            return IDENTIFIERS[type];
        }
    }
}
