/*
 * Prepares map vectors for play in one pass. It records the nodes inside the bounds, trims every
 * way to known, non-repeating nodes and drops ways left with fewer than two. Among the roads that
 * are neither areas nor paths, it counts those only partly inside the bounds and finds the segment
 * nearest the bounds' world centre; m_cleaned is set only at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class VectorCleaner
{
	[Serializable]
	public class Options
	{
		public int version;

		public static Options create_v0 { get { return new Options { version = 0 }; } }
	}

	public static void CleanWays(PoiVectors vectors, MapBounds bounds, Options options)
	{
		Predicate<int> inside = node =>
		{
			MapCoord c = vectors.Nodes[node];
			return c.Latitude >= bounds.MinCoord.Latitude && c.Latitude <= bounds.MaxCoord.Latitude && c.Longitude >= bounds.MinCoord.Longitude && c.Longitude <= bounds.MaxCoord.Longitude;
		};
		foreach (int node in vectors.Nodes.Keys)
		{
			if (inside(node))
				vectors.m_playAreaNodes.Add(node);
		}

		Vector3 centre = bounds.WorldCentre;
		float closest = float.MaxValue;
		// Loops over a copy of the keys because short ways are removed during the loop.
		foreach (int id in new List<int>(vectors.Ways.Keys))
		{
			MapWay way = vectors.Ways[id];
			List<int> nodes = new List<int>();
			foreach (int node in way.nodes)
			{
				// Only back-to-back repeats are dropped, so a way that returns to an earlier node
				// keeps that node.
				if (vectors.Nodes.ContainsKey(node) && (nodes.Count == 0 || nodes[nodes.Count - 1] != node))
					nodes.Add(node);
			}
			way.nodes = nodes;
			if (nodes.Count < 2)
			{
				vectors.Ways.Remove(id);
				continue;
			}
			if (way.areaFlag != MapWay.eAreaFlag.NONE || way.layeredType == MapWay.eLayeredType.PATH)
				continue;

			// A supply route is a road that crosses into the bounds.
			if (nodes.Exists(inside) && !nodes.TrueForAll(inside))
				vectors.m_supplyRouteCount++;

			for (int i = 0; i < nodes.Count - 1; i++)
			{
				Vector3 a = MapUtils.MapToLocalPos(vectors.Nodes[nodes[i]]);
				Vector3 ab = MapUtils.MapToLocalPos(vectors.Nodes[nodes[i + 1]]) - a;
				// t is the centre's projection onto a→b as a fraction of the segment, clamped to
				// 0..1. The 1e-9 floor keeps two nodes at the same spot from dividing by zero.
				float t = Mathf.Clamp01(Vector3.Dot(centre - a, ab) / Mathf.Max(ab.sqrMagnitude, 1e-9f));
				float distance = (a + ab * t - centre).magnitude;
				if (distance < closest)
				{
					closest = distance;
					vectors.m_closestToCentreA = nodes[i];
					vectors.m_closestToCentreB = nodes[i + 1];
				}
			}
		}
		vectors.m_cleaned = true;
	}
}
