/// <summary>
/// Lazily created shared holder of a state-switch flag, which other code sets through
/// m_stateSwitchInProgress and reads here.
/// </summary>
public class GameStateController
{
	static GameStateController g_instance = null;

	public bool m_stateSwitchInProgress;

	public static GameStateController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new GameStateController();
		}
		return g_instance;
	}

	public bool IsStateSwitchInProgress() { return m_stateSwitchInProgress; }
}
