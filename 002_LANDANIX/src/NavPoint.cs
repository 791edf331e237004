/*
 * Graph node component holding its links to other points, with each link's street name kept at the
 * same index in a parallel list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavPoint : MonoBehaviour
{
	public float angle;
	public float angleToNext;
	public bool m_inPlayArea;

	private List<NavPoint> m_connections = new List<NavPoint>();
	private List<string> m_streetNames = new List<string>();

	/// <summary>
	/// A fresh array on every read, so callers can change links while looping over it.
	/// </summary>
	public NavPoint[] connections { get { return m_connections.ToArray(); } }

	public bool IsConnectedTo(NavPoint other)
	{
		return m_connections.Contains(other);
	}

	public void AddConnection(NavPoint other, string streetName)
	{
		m_connections.Add(other);
		m_streetNames.Add(streetName);
	}

	public void RemoveConnection(NavPoint other)
	{
		int i = m_connections.IndexOf(other);
		if (i < 0)
			return;
		m_connections.RemoveAt(i);
		m_streetNames.RemoveAt(i);
	}

	public string GetStreetName(NavPoint other)
	{
		// Throws ArgumentOutOfRangeException when other isn't linked, because IndexOf then gives
		// -1.
		return m_streetNames[m_connections.IndexOf(other)];
	}
}
