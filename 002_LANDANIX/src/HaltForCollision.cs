using System;
using UnityEngine;

public class HaltForCollision : MonoBehaviour
{
	Func<GameObject, bool> m_validator;

	public void SetHaltObjectValidator(Func<GameObject, bool> validator)
	{
		m_validator = validator;
	}
}
