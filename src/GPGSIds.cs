/// <summary>
/// Holds constant achievement and leaderboard identifier strings in one static class, so other code
/// refers to each identifier by its constant name.
/// </summary>
public static class GPGSIds
{
    public const string achievement_rekt = "ACHIEVEMENT_REKT_ID";
    public const string leaderboard_high_scores = "LEADERBOARD_HIGH_SCORES_ID";
    public const string achievement_gone_too_far = "ACHIEVEMENT_GONE_TOO_FAR_ID";
    public const string achievement_fhritp = "ACHIEVEMENT_FHRITP_ID";
    public const string achievement_scope = "ACHIEVEMENT_SCOPE_ID";
    public const string achievement_m8 = "ACHIEVEMENT_M8_ID";
    public const string leaderboard_max_level = "LEADERBOARD_MAX_LEVEL_ID";
}
