/// <summary>
/// Holds compile-time string constants named for achievements and a leaderboard, so callers use
/// member names instead of repeating the literals.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Being const, these values are built into calling code, so any assembly that reads them needs
    /// rebuilding after a change.
    /// </summary>
    public const string achievement_achievement_5 = "ACHIEVEMENT_5_ID_PLACEHOLDER";
    public const string leaderboard_high_score = "LEADERBOARD_HIGH_SCORE_ID_PLACEHOLDER";
    public const string achievement_achievement_1 = "ACHIEVEMENT_1_ID_PLACEHOLDER";
    public const string achievement_achievement_2 = "ACHIEVEMENT_2_ID_PLACEHOLDER";
    public const string achievement_achievement_3 = "ACHIEVEMENT_3_ID_PLACEHOLDER";
    public const string achievement_achievement_4 = "ACHIEVEMENT_4_ID_PLACEHOLDER";
}
