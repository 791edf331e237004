using System;
using UnityEngine;

// Halts the PathFinder of each object in its trigger that the validator accepts.
public class HaltForCollision : MonoBehaviour
{
	Func<GameObject, bool> m_validator;

	public void SetHaltObjectValidator(Func<GameObject, bool> validator)
	{
		m_validator = validator;
	}

	void OnTriggerEnter(Collider other)
	{
		PathFinder pathFinder = other.GetComponent<PathFinder>();
		if (pathFinder != null && m_validator(other.gameObject))
		{
			pathFinder.AddHaltRequest(this);
		}
	}

	void OnTriggerExit(Collider other)
	{
		PathFinder pathFinder = other.GetComponent<PathFinder>();
		if (pathFinder != null)
		{
			pathFinder.RemoveHaltRequest(this);
		}
	}
}
