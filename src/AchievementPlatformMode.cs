/*
 * Choices of achievement back end: none, Google Play Games services, or a logger.
 */
namespace Assets.Scripts.Achievements
{
    public enum AchievementPlatformMode
    {
        None,
        GooglePlayGameServices,
        Logger
    }
}
