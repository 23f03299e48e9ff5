/// <summary>
/// Constant identifiers for Google Play Games achievements and leaderboards, read by SocialManager
/// when it reports scores, combos and one-off achievements. Score achievements run from 60 to 1060,
/// and combo achievements sit at 150 and 200.
/// </summary>
public static class GPGSIds
{
	public const string achievement_960_score = "ACHIEVEMENT_960_SCORE_ID";
	public const string achievement_200_combo = "ACHIEVEMENT_200_COMBO_ID";
	public const string achievement_1060_score = "ACHIEVEMENT_1060_SCORE_ID";
	public const string achievement_swish = "ACHIEVEMENT_SWISH_ID";
	/// <summary>
	/// Leaderboard index 1 in SocialManager.ReportScore; Skystrike is index 0 and Momentum index 2.
	/// </summary>
	public const string leaderboard_torrovo__ena = "LEADERBOARD_ENA_ID";
	public const string achievement_666_score = "ACHIEVEMENT_666_SCORE_ID";
	public const string achievement_360_score = "ACHIEVEMENT_360_SCORE_ID";
	public const string achievement_260_score = "ACHIEVEMENT_260_SCORE_ID";
	public const string achievement_150_combo = "ACHIEVEMENT_150_COMBO_ID";
	/// <summary>
	/// SocialManager treats this as its replay achievement.
	/// </summary>
	public const string achievement_god = "ACHIEVEMENT_GOD_ID";
	public const string achievement_60_score = "ACHIEVEMENT_60_SCORE_ID";
	public const string leaderboard_torrovo__momentum = "LEADERBOARD_MOMENTUM_ID";
	public const string leaderboard_torrovo__skystrike = "LEADERBOARD_SKYSTRIKE_ID";
}
