/*
 * Map nodes and ways, each keyed by its integer id.
 */
using System.Collections.Generic;

public class MapTileVectors
{
	public Dictionary<int, MapCoord> Nodes = new Dictionary<int, MapCoord>();
	public Dictionary<int, MapWay> Ways = new Dictionary<int, MapWay>();
}
