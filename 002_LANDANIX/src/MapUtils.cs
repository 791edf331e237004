using System;
using UnityEngine;

public static class MapUtils
{
	public static Vector3 MapToLocalPos(MapCoord coord) { throw new NotImplementedException(); }
	public static Vector3 MapToWorldPos(MapCoord coord) { throw new NotImplementedException(); }
}
