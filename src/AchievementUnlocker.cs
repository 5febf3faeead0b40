public static class AchievementUnlocker
{
    // Retries needed to unlock NeverGiveUp; each retry adds its share of the 100 percent.
    private const int RETRIES_TO_UNLOCK = 25;

    public static void IncreaseRetryAmount()
    {
        AchievementManager.Instance.IncreaseAchievementProgress(AchievementType.NeverGiveUp, 100f / RETRIES_TO_UNLOCK);
    }
}
