using System;
using UnityEngine;

public static class MapUtils
{
	private const double EARTH_RADIUS = 6378137.0;

	// The map's centre and the metres one map unit covers, set by whoever shows the map.
	public static MapCoord m_centre = new MapCoord(0, 0);
	public static double m_metresPerUnit = 100;

	// Mercator, on the map's x/y plane.
	public static Vector3 MapToLocalPos(MapCoord coord)
	{
		double x = (coord.Longitude - m_centre.Longitude) * Math.PI / 180;
		double y = MercatorY(coord.Latitude) - MercatorY(m_centre.Latitude);
		return new Vector3((float)(x * EARTH_RADIUS / m_metresPerUnit), (float)(y * EARTH_RADIUS / m_metresPerUnit), 0f);
	}

	public static Vector3 MapToWorldPos(MapCoord coord)
	{
		return TileManager.Instance().transform.TransformPoint(MapToLocalPos(coord));
	}

	private static double MercatorY(double latitude)
	{
		return Math.Log(Math.Tan(Math.PI / 4 + latitude * Math.PI / 360));
	}
}
