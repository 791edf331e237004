using System;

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

	public void ClearAirstrikeMarker(int teamIndex) { throw new NotImplementedException(); }
}
