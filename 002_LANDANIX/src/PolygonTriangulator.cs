/*
 * Splits a simple polygon into triangles, returned as three indices into the input for each
 * triangle. The square (0,0),(1,0),(1,1),(0,1) gives 3,0,1 and then 3,1,2.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PolygonTriangulator
{
	// Ear clipping; the sign of the polygon's area says which way it winds.
	public static int[] Triangulate(Vector2[] points)
	{
		List<int> tris = new List<int>();
		List<int> left = new List<int>();
		float area = 0f;
		for (int i = 0; i < points.Length; i++)
		{
			left.Add(i);
			// Crossing against the origin sums to twice the signed area; a positive sum means
			// counter-clockwise.
			area += Cross(new Vector2(), points[i], points[(i + 1) % points.Length]);
		}
		float winding = area < 0f ? -1f : 1f;

		int at = 0;
		int tries = 0;
		// tries counts corners that fail in a row, so a full pass with no ear ends the loop and
		// leaves any remainder untriangulated.
		while (left.Count > 2 && tries < left.Count)
		{
			int n = left.Count;
			at %= n;
			int a = left[(at + n - 1) % n], b = left[at], c = left[(at + 1) % n];
			if (IsEar(points, left, a, b, c, winding))
			{
				tris.Add(a);
				tris.Add(b);
				tris.Add(c);
				left.RemoveAt(at);
				tries = 0;
			}
			else
			{
				at++;
				tries++;
			}
		}
		return tris.ToArray();
	}

	private static bool IsEar(Vector2[] points, List<int> left, int a, int b, int c, float winding)
	{
		// The corner must turn the way the polygon winds, so collinear corners are never ears.
		if (Cross(points[a], points[b], points[c]) * winding <= 0f)
			return false;
		foreach (int i in left)
		{
			if (i == a || i == b || i == c)
				continue;
			Vector2 p = points[i];
			// A point lying on the triangle's edge also blocks the ear.
			if (Cross(points[a], points[b], p) * winding >= 0f && Cross(points[b], points[c], p) * winding >= 0f && Cross(points[c], points[a], p) * winding >= 0f)
				return false;
		}
		return true;
	}

	private static float Cross(Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - b.y) - (b.y - a.y) * (c.x - b.x);
	}
}
