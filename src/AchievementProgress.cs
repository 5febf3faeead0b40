/*
 * Pairs an achievement type with a float progress value. It accepts either the enum or its string
 * identifier, which AchievementUtility converts in both directions; the one-argument constructor
 * starts progress at zero.
 */
using System;
using Assets.Scripts.Achievements;

public class AchievementProgress
{
    public AchievementProgress(AchievementType achievementType) : this(achievementType, 0)
    {
    }

    public AchievementProgress(string achievementIdentifer, float progress) : this(AchievementUtility.ToAchievementType(achievementIdentifer), progress)
    {

    }

    public AchievementProgress(AchievementType achievementType, float progress)
    {
        this.Progress = progress;
        this.AchievementType = achievementType;
    }

    public float Progress { get; set; }

    public AchievementType AchievementType { get; set; }

    public string AchievementIdentifer { get { return AchievementUtility.ToIdentifier(this.AchievementType); } }
}
