using System;
using UnityEngine;

public class NavPoint : MonoBehaviour
{
	public float angle;
	public float angleToNext;
	public bool m_inPlayArea;

	public NavPoint[] connections { get { throw new NotImplementedException(); } }

	public bool IsConnectedTo(NavPoint other) { throw new NotImplementedException(); }
	public void AddConnection(NavPoint other, string streetName) { throw new NotImplementedException(); }
	public void RemoveConnection(NavPoint other) { throw new NotImplementedException(); }
	public string GetStreetName(NavPoint other) { throw new NotImplementedException(); }
}
