/*
 * Holds building instances and counts the ones that match a building type and a resource type.
 */
using System.Collections.Generic;

public class BuildingInventory
{
	public List<BuildingInstance> m_buildings = new List<BuildingInstance>();

	public int GetNumBuildingsOfType(eBuildingType type, eResourceType resourceType, bool includeUpgrading)
	{
		int count = 0;
		foreach (BuildingInstance building in m_buildings)
		{
			BuildingDefinition def = building.GetDefinition();
			// Every building's m_defID must resolve in BuildingStore; upgrading buildings count
			// only when includeUpgrading is set.
			if (def.m_type == type && def.GetResourceType() == resourceType && (includeUpgrading || !building.IsUpgrading()))
			{
				++count;
			}
		}
		return count;
	}
}
