using System;
using UnityEngine;

// States are the children named in m_states (all the children when it is empty), looked up by
// name each time, so a state view replaced by another of the same name still works.
public class GOStateMachine : MonoBehaviour
{
	public string[] m_states = new string[0];

	public void SetState(string state)
	{
		foreach (Transform child in transform)
		{
			if (m_states.Length == 0 || Array.IndexOf(m_states, child.name) >= 0)
			{
				child.gameObject.SetActive(child.name == state);
			}
		}
	}

	public void DisableAllStates()
	{
		SetState(null);
	}
}
