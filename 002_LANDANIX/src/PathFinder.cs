/*
 * Component whose halt state is a set of requester objects; adding the same requester twice counts
 * once, and one removal releases it.
 */
using System.Collections.Generic;
using UnityEngine;

// Halted while any halt request is held.
public class PathFinder : MonoBehaviour
{
	HashSet<object> m_haltRequests = new HashSet<object>();

	public void AddHaltRequest(object requester)
	{
		m_haltRequests.Add(requester);
	}

	public void RemoveHaltRequest(object requester)
	{
		m_haltRequests.Remove(requester);
	}

	public bool IsHalted()
	{
		return m_haltRequests.Count > 0;
	}
}
