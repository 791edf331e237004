/*
 * Axis-aligned rectangle with inclusive edges that tests single points, or whether every point of
 * a list lies inside.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bounds2d
{
	public float m_minX;
	public float m_minY;
	public float m_maxX;
	public float m_maxY;

	public Bounds2d(float minX, float minY, float maxX, float maxY)
	{
		m_minX = minX;
		m_minY = minY;
		m_maxX = maxX;
		m_maxY = maxY;
	}

	public bool Contains(Vector2 point)
	{
		return point.x >= m_minX && point.x <= m_maxX && point.y >= m_minY && point.y <= m_maxY;
	}

	public bool IsInside(List<Vector2> points)
	{
		// An empty list counts as inside.
		return points.TrueForAll(Contains);
	}
}
