using System;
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
	public void SetupArrow(GameObject arrowObject, Camera camera) { throw new NotImplementedException(); }
}
