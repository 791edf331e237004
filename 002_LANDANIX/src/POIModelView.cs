/*
 * Shows the model for a map point-of-interest type beneath this object and destroys any model
 * shown before.
 */
using UnityEngine;

public class POIModelView : MonoBehaviour 
{
	GameObject m_building;
	
	public void Init(MapPOI.eType type) 
	{
		if (m_building != null)
		{
			Destroy(m_building);
		}
		
		// Loaded from Resources under Buildings/POI_Bases by the type's prefab name, then placed
		// at this object's origin with unit scale and no rotation, and moved to this object's
		// layer.
		GameObject prefab = Resources.Load("Buildings/POI_Bases/"+MapPOI.GetPrefabName(type)) as GameObject;
		m_building = GameObject.Instantiate(prefab);

		m_building.transform.parent = transform;
		m_building.transform.localScale = Vector3.one;
		m_building.transform.localPosition = Vector3.zero;
		m_building.transform.localRotation = Quaternion.identity;	
		
		GameObjectUtils.SetLayersRecursive(m_building.transform, gameObject.layer);
	}
}
