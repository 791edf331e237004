/// <summary>
/// Lazily created shared set of feature switches: Google Play services and subscriptions start on,
/// while m_verboseBiLogs, m_metapsEnabled and m_getjarEnabled start off.
/// </summary>
public class GameTweaks
{
	static GameTweaks g_instance = null;

	public bool m_verboseBiLogs;
	public bool m_googlePlayServicesEnabled = true;
	public bool m_metapsEnabled;
	public bool m_getjarEnabled;
	public bool m_subscriptionsEnabled = true;

	public static GameTweaks Instance()
	{
		if (g_instance == null)
		{
			g_instance = new GameTweaks();
		}
		return g_instance;
	}

	public bool GooglePlayServicesEnabled() { return m_googlePlayServicesEnabled; }
	public bool IsMetapsEnabled() { return m_metapsEnabled; }
	public bool IsGetjarEnabled() { return m_getjarEnabled; }
	public bool SubscriptionsEnabled() { return m_subscriptionsEnabled; }
}
