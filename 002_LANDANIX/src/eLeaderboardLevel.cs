/// <summary>
/// Leaderboard scopes, declared in order from local to global.
/// </summary>
public enum eLeaderboardLevel
{
	LOCAL,
	REGIONAL,
	NATIONAL,
	GLOBAL
}
