using System.Collections.Generic;
using UnityEngine;

// States are GameObjects: m_states when set, otherwise the children.
public class GOStateMachine : MonoBehaviour
{
	public GameObject[] m_states;

	public void SetState(string state)
	{
		foreach (GameObject stateObject in GetStates())
		{
			stateObject.SetActive(stateObject.name == state);
		}
	}

	public void DisableAllStates()
	{
		SetState(null);
	}

	List<GameObject> GetStates()
	{
		List<GameObject> states = new List<GameObject>();
		if (m_states != null && m_states.Length > 0)
		{
			states.AddRange(m_states);
		}
		else
		{
			foreach (Transform child in transform)
			{
				states.Add(child.gameObject);
			}
		}
		return states;
	}
}
