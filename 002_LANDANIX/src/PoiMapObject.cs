/*
 * Sets up a point-of-interest map object. Awake ensures a default box collider and a zoom-scaled
 * "Collision" child that forwards input events to this object, and adds a disabled placer. Init
 * then builds the model from a prefab named by the MapPOI and sets the state machine to "Active".
 */
using UnityEngine;

public class PoiMapObject : MonoBehaviour
{
	MapPOI m_poi;
	GOStateMachine m_stateMachine;
	Vector3 m_collisionSize = new Vector3(40f, 30f, 40f); 

	void Awake()
	{
		if(gameObject.GetComponent<Collider>() == null)
		{
			BoxCollider collider = gameObject.AddComponent<BoxCollider>();
			collider.size = m_collisionSize;
			// Raises the box so its base sits at the object's origin; with a height of 30, the
			// center is at y = 15.
			collider.center = Vector3.up * m_collisionSize.y * 0.5f;
		}

		if(transform.FindChild("Collision") == null)
		{
			GameObject collisionRoot = new GameObject("Collision");
			collisionRoot.transform.parent = transform;
			collisionRoot.transform.localPosition = Vector3.zero;
			collisionRoot.transform.localRotation = Quaternion.identity;
			collisionRoot.layer = LayerMask.NameToLayer("ScalableCollision");
			
			BoxCollider collisionCollider = collisionRoot.AddComponent<BoxCollider>();
			collisionCollider.size = m_collisionSize;
			collisionCollider.center = Vector3.up * m_collisionSize.y * 0.5f;
	
			TransformOnBaseCameraZoom baseCameraZoom = collisionRoot.AddComponent<TransformOnBaseCameraZoom>();
			baseCameraZoom.m_inScale = 1f;
			baseCameraZoom.m_outScale = 1.6f;
			baseCameraZoom.m_inYPos = 0f;
			baseCameraZoom.m_outYPos = 0f;
			
			UIForwardEvents forwarder = collisionRoot.AddComponent<UIForwardEvents>();
			forwarder.target = gameObject;
			forwarder.onPress = true;
			forwarder.onDrag = true;
			forwarder.onClick = true;
			forwarder.onDoubleClick = true; 
		}

		DraggableBuildingPlacer placer = gameObject.AddComponent<DraggableBuildingPlacer>();
		placer.distanceFromRoad = Tweakables.Instance().baseDistanceFromRoad;
		placer.radiusRoads = Tweakables.Instance().baseRoadCollisionRadius;
		placer.radiusBuildings = Tweakables.Instance().baseBuildingCollisionRadius;
		placer.maxDistanceToSnapToRoad = Tweakables.Instance().baseMaxDistanceToSnapToRoad;
		placer.enabled = false;
	}
	
	public void Init(MapPOI poi)
	{
		m_poi = poi;
		m_stateMachine = gameObject.GetComponent<GOStateMachine>();
		CreateModel();
		m_stateMachine.SetState("Active");
	}

	void CreateModel()
	{
		GameObject original = Resources.Load("Buildings/POI_Bases/" + m_poi.GetPrefabName()) as GameObject;
		if (original != null)
		{
			GameObject go = Instantiate(original);
			// Each pass moves the first child of the temporary instance onto this object. The loop
			// ends only if MoveAndReplaceChildGameObjects takes that child out of go.
			while (go.transform.childCount > 0)
			{
				Transform child = go.transform.GetChild(0);
				GameObjectUtils.MoveAndReplaceChildGameObjects(transform, child.name, child);
			}
			// The emptied shell instance is destroyed once all of its children have been taken.
			Destroy(go);
		}
		else
		{
			Debug.LogWarning("Coundn't find - Buildings/POI_Bases/" + m_poi.GetPrefabName());
		}

		AnimationEventSender[] senders = gameObject.GetComponentsInChildren<AnimationEventSender>(true);
		foreach (AnimationEventSender sender in senders)
		{
			// Senders that already have a root keep it; only unset ones are pointed at this
			// object.
			if (sender.m_root == null)
			{
				sender.m_root = gameObject;
			}
		}
	}

	void OnInitForBattle()
	{
	}

	void OnDestroyInBattle()
	{
		GOStateMachine stateMachine = gameObject.GetComponent<GOStateMachine>();

		if (stateMachine)
		{
			stateMachine.SetState("Damaged");
		}
	}
}
