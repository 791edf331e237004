/*
 * Lazily created shared table of building definitions, keyed by id.
 */
using System.Collections.Generic;

public class BuildingStore
{
	static BuildingStore g_instance = null;

	public Dictionary<string, BuildingDefinition> m_definitions = new Dictionary<string, BuildingDefinition>();

	public static BuildingStore Instance()
	{
		if (g_instance == null)
		{
			g_instance = new BuildingStore();
		}
		return g_instance;
	}

	public BuildingDefinition FindBuilding(string defID)
	{
		BuildingDefinition def;
		// Gives null for an unknown id.
		return m_definitions.TryGetValue(defID, out def) ? def : null;
	}

	public int GetMaxBuildingsAtBaseLevel(int baseLevel, BuildingDefinition def)
	{
		// baseLevel counts from 1, so level 1 reads element 0 of m_maxAtBaseLevel.
		return def.m_maxAtBaseLevel[baseLevel - 1];
	}
}
