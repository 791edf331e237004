// Leaderboard ids and display names, indexed by eLeaderboardLevel.
public class RegionData
{
	public string[] m_leaderboardIDs = new string[4];
	public string[] m_leaderboardNames = new string[4];

	public string GetLeaderboardID(eLeaderboardLevel level) { return m_leaderboardIDs[(int)level]; }
	public string GetLeaderboardName(eLeaderboardLevel level) { return m_leaderboardNames[(int)level]; }
}
