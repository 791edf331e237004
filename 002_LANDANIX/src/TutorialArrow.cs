using UnityEngine;

public class TutorialArrow
{
	public enum eType
	{
		BATTLE_UI,
		FARMING_UI,
		MAP
	}

	Transform m_target;
	eType m_targetType;

	public TutorialArrow(Transform target, eType targetType)
	{
		m_target = target;
		m_targetType = targetType;
	}

	public Transform GetTarget() { return m_target; }
	public eType GetTargetType() { return m_targetType; }

	// A map target is seen through the map camera and placed at the same spot of the given camera's view.
	public void SetupArrow(GameObject arrowObject, Camera camera)
	{
		Vector3 position = m_target.position;
		if (m_targetType == eType.MAP)
		{
			Vector3 viewport = BaseMapCamera.Instance().GetComponent<Camera>().WorldToViewportPoint(position);
			position = camera.ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, 0f));
		}
		arrowObject.transform.position = position;
		arrowObject.SetActive(true);
	}
}
