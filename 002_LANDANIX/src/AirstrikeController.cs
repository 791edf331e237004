public class AirstrikeController
{
	static AirstrikeController g_instance = null;

	public static AirstrikeController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new AirstrikeController();
		}
		return g_instance;
	}

	// Only the attacking team (0), the player's, has an airstrike marker on screen.
	public void ClearAirstrikeMarker(int teamIndex)
	{
		if (teamIndex == 0)
		{
			ManualPathTargetUi.Instance().CancelAirstrikeMarker();
		}
	}
}
