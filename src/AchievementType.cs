/// <summary>
/// The game's three achievements; AchievementUtility maps each one to a Google Play identifier.
/// </summary>
public enum AchievementType
{
    NoTimeToExplain,
    NowYouAreThinkingWith,
    NeverGiveUp
}
