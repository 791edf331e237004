using System;
using UnityEngine;

public static class PolygonTriangulator
{
	public static int[] Triangulate(Vector2[] points) { throw new NotImplementedException(); }
}
