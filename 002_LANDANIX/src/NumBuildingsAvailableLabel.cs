/*
 * Shows how many buildings of a definition's type and resource are available against the most
 * allowed at the player's current base level, as text such as "2/5".
 */
using UnityEngine;

class NumBuildingsAvailableLabel : MonoBehaviour 
{
	public void Init(BuildingDefinition def)
	{
		int numAvail = PlayerData.GetBuildingInventory().GetNumBuildingsOfType(def.m_type, def.GetResourceType(), true);
		int maxBuildings = BuildingStore.Instance().GetMaxBuildingsAtBaseLevel(PlayerData.GetBaseData().GetBaseLevel(), def);
		
		UILabel label = gameObject.GetComponent<UILabel>();
		label.text = numAvail + "/" + maxBuildings;
	}
}
