using UnityEngine;

// Its children show while the building needs a reload.
public class RepairConsumableWidget : MonoBehaviour
{
	BuildingInstance m_buildingInstance;

	void OnInitForBuildingInstance(BuildingInstance buildingInstance)
	{
		m_buildingInstance = buildingInstance;
		Update();
	}

	void Update()
	{
		GameObjectUtils.EnableChildren(transform, m_buildingInstance.IsDamaged(), false);
	}
}
