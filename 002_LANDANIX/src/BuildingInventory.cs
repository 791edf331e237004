using System;
using System.Collections.Generic;

public class BuildingInventory
{
	public List<BuildingInstance> m_buildings = new List<BuildingInstance>();

	public int GetNumBuildingsOfType(eBuildingType type, eResourceType resourceType, bool includeUpgrading) { throw new NotImplementedException(); }
}
