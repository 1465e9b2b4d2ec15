namespace LORVAFEN.Models
{
    // Cast to int, these are achievement_type ids (see the constants of AchievementType).
    public enum AchievementConditionType
    {
        /// <summary>
        /// Cast to int, ObtainCaretaker is 1 and ObtainArtifact is 2.
        /// </summary>
        ObtainCaretaker = AchievementType.OwnCaretakerId,
        ObtainArtifact = AchievementType.OwnArtifactId
    }
}
