using System.Collections.Generic;

// The vectors around a point of interest, with what VectorCleaner found in them.
public class PoiVectors : MapTileVectors
{
	public int m_supplyRouteCount;
	public bool m_cleaned;
	public HashSet<int> m_playAreaNodes = new HashSet<int>();
	public int m_closestToCentreA = -1;
	public int m_closestToCentreB = -1;

	public bool IsNodeInsidePlayArea(int node)
	{
		return m_playAreaNodes.Contains(node);
	}

	public bool AreClosestToCentre(int nodeA, int nodeB)
	{
		return (nodeA == m_closestToCentreA && nodeB == m_closestToCentreB) || (nodeA == m_closestToCentreB && nodeB == m_closestToCentreA);
	}
}
