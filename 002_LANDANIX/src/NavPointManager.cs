using System;
using System.Collections.Generic;
using UnityEngine;

public class NavPointManager
{
	public class Connection
	{
	}

	static NavPointManager g_instance = null;

	public static NavPointManager Instance()
	{
		if (g_instance == null)
		{
			g_instance = new NavPointManager();
		}
		return g_instance;
	}

	public void Clear() { throw new NotImplementedException(); }
	public NavPoint CreateNavPoint(string name) { throw new NotImplementedException(); }
	public Connection Connect(NavPoint a, NavPoint b, string streetName) { throw new NotImplementedException(); }
	public void FlagBadConnection(Connection connection) { throw new NotImplementedException(); }
	public void SetIsClosestToCentre(Connection connection) { throw new NotImplementedException(); }
	public void TidyUpBadConnections() { throw new NotImplementedException(); }
	public void ReconnectGraph() { throw new NotImplementedException(); }
	public void SplitLongConnections(float maxLength) { throw new NotImplementedException(); }
	public void SmoothSmallConnections() { throw new NotImplementedException(); }
	public void CropNetworkToBounds(Bounds bounds) { throw new NotImplementedException(); }
	public List<NavPoint> CapPointsToPlayArea(Bounds bounds) { throw new NotImplementedException(); }
	public void IdentifyOrphans() { throw new NotImplementedException(); }
	public NavPoint[] GetOrphanPoints() { throw new NotImplementedException(); }
}
