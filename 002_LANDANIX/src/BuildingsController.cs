/// <summary>
/// Lazily created shared holder of one flag, m_forcingBuildingsToNeutral, which other code sets and
/// reads through the getter.
/// </summary>
public class BuildingsController
{
	static BuildingsController g_instance = null;

	public bool m_forcingBuildingsToNeutral;

	public static BuildingsController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new BuildingsController();
		}
		return g_instance;
	}

	public bool IsForcingBuildingsToNeutral() { return m_forcingBuildingsToNeutral; }
}
