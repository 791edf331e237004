/*
 * Links a map game object to its building instance and sends setup messages to every component on
 * that object.
 */
using UnityEngine;

public class BuildingMapObject : MonoBehaviour
{
	BuildingInstance m_buildingInstance;

	public BuildingInstance GetBuildingInstance()
	{
		return m_buildingInstance;
	}

	public void Init(BuildingInstance instance, bool isNewBuild)
	{
		m_buildingInstance = instance;
		// Receivers get isNewBuild as the OnInit argument; no receiver is required.
		gameObject.SendMessage("OnInit", isNewBuild, SendMessageOptions.DontRequireReceiver);
	}

	public void InitForBattle()
	{
		gameObject.SendMessage("OnInitForBattle", SendMessageOptions.DontRequireReceiver);
		// Sent after OnInitForBattle, so the specialised handlers run once the general battle
		// setup has run.
		gameObject.SendMessage("OnInitForBattleSpecialised", SendMessageOptions.DontRequireReceiver);
	}
}
