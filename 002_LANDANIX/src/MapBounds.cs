/*
 * Map coordinate box whose centre and size are recomputed as local positions on every read.
 */
using UnityEngine;

public class MapBounds
{
	public MapCoord MinCoord;
	public MapCoord MaxCoord;

	public Vector3 WorldCentre { get { return (MapUtils.MapToLocalPos(MinCoord) + MapUtils.MapToLocalPos(MaxCoord)) * 0.5f; } }
	public Vector3 WorldSize { get { return MapUtils.MapToLocalPos(MaxCoord) - MapUtils.MapToLocalPos(MinCoord); } }
}
