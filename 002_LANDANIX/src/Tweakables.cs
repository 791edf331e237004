/// <summary>
/// One lazily created shared set of tuning values: a manual-control switch that is off by default,
/// plus road and building distances and radii.
/// </summary>
public class Tweakables
{
	static Tweakables g_instance = null;

	public bool m_disableManualUnitControl;
	public float baseDistanceFromRoad = 0.1f;
	public float baseRoadCollisionRadius = 0.05f;
	public float baseBuildingCollisionRadius = 0.1f;
	public float baseMaxDistanceToSnapToRoad = 0.3f;

	public static Tweakables Instance()
	{
		if (g_instance == null)
		{
			g_instance = new Tweakables();
		}
		return g_instance;
	}
}
