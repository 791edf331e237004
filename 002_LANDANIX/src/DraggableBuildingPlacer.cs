using UnityEngine;

// Enabled while the building is being dragged.
public class DraggableBuildingPlacer : MonoBehaviour
{
	public float distanceFromRoad;
	public float radiusRoads;
	public float radiusBuildings;
	public float maxDistanceToSnapToRoad;
}
