/*
 * A map way: an ordered list of node ids, plus a name, a coordinate box, an area flag and a road
 * layer kind.
 */
using System.Collections.Generic;

public class MapWay
{
	public enum eAreaFlag
	{
		NONE,
		WATER,
		COASTLINE
	}

	public enum eLayeredType
	{
		TRUNK,
		TRUNK_LINK,
		MAIN_ROAD,
		MINOR_ROAD,
		PATH
	}

	public List<int> nodes = new List<int>();
	public string name = string.Empty;
	public MapCoord minCoord;
	public MapCoord maxCoord;
	public eAreaFlag areaFlag;
	public eLayeredType layeredType;
}
