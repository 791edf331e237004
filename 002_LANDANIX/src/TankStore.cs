/*
 * Lazily creates one shared store that maps tank types to their maximum level. It also lists the
 * stats that each tank type shows in the UI.
 */
using System.Collections.Generic;

public class TankStore
{
	public enum UiStatType
	{
		Damage,
		Range,
		Speed,
		Health,
		FireRate
	}

	static TankStore g_instance = null;

	public Dictionary<eTankType, int> m_maxLevels = new Dictionary<eTankType, int>();

	public static TankStore Instance()
	{
		if (g_instance == null)
		{
			g_instance = new TankStore();
		}
		return g_instance;
	}

	public int GetMaxLevel(eTankType type)
	{
		int level;
		// A type with no entry in m_maxLevels counts as maximum level 1.
		return m_maxLevels.TryGetValue(type, out level) ? level : 1;
	}

	// Artillery and rocket launchers fire salvos, so they show no fire rate.
	public static List<UiStatType> GetUnitStatTypes(eTankType type)
	{
		List<UiStatType> stats = new List<UiStatType> { UiStatType.Damage, UiStatType.Range, UiStatType.Speed, UiStatType.Health };
		if (type != eTankType.Artillery && type != eTankType.RocketLauncher)
		{
			stats.Add(UiStatType.FireRate);
		}
		return stats;
	}
}
