using System;
using Assets.Scripts.Achievements;

public class AchievementProgress
{
    public AchievementProgress(AchievementType achievementIdentifer) : this(achievementIdentifer, 0)
    {
    }

    public AchievementProgress(string achievementIdentifer, float progress) : this(AchievementUtility.ToAchievementType(achievementIdentifer), progress)
    {

    }

    public AchievementProgress(AchievementType achievementIdentifer, float progress)
    {
        this.Progress = progress;
        this.AchievementType = achievementIdentifer;
    }

    public float Progress { get; set; }

    public AchievementType AchievementType { get; set; }

    public string AchievementIdentifer { get { return AchievementUtility.ToIdentifier(this.AchievementType); } }
}
