/*
 * Lazily created shared map of the player's leaderboard positions.
 */
using System.Collections.Generic;

public class PlayerLeaderboardCache
{
	static PlayerLeaderboardCache g_instance = null;

	// The player's index on each cached leaderboard, by leaderboard id.
	public Dictionary<string, int> m_ranks = new Dictionary<string, int>();

	public static PlayerLeaderboardCache Instance()
	{
		if (g_instance == null)
		{
			g_instance = new PlayerLeaderboardCache();
		}
		return g_instance;
	}

	public int GetRank(string leaderboardId)
	{
		int rank;
		// Gives -1 when the id is null or not cached; a null key would otherwise throw.
		return leaderboardId != null && m_ranks.TryGetValue(leaderboardId, out rank) ? rank : -1;
	}
}
