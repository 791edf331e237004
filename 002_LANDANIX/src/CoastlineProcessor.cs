/*
 * Turns the coastline ways of a set of map vectors into outlines of positions converted with
 * MapUtils.MapToLocalPos. SetProcessingBounds must be called before Process, and each Process call
 * appends to CoastlinesProcessed without clearing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoastlineProcessor
{
	public enum eBuildMode
	{
		LAND
	}

	public class Coastline
	{
		public List<Vector2> Points = new List<Vector2>();
	}

	public class CoastlineSet
	{
		public List<Coastline> CoastlinesToRender = new List<Coastline>();
	}

	public CoastlineSet CoastlinesProcessed { get; private set; }

	private PoiVectors m_vectors;
	private Bounds2d m_bounds;

	public CoastlineProcessor(PoiVectors vectors, eBuildMode mode)
	{
		m_vectors = vectors;
		CoastlinesProcessed = new CoastlineSet();
	}

	public void SetProcessingBounds(Bounds2d bounds)
	{
		m_bounds = bounds;
	}

	// Chains the coastline ways end to end; each closed ring touching the bounds is kept, on the map plane.
	public void Process()
	{
		List<List<int>> chains = new List<List<int>>();
		foreach (var wayPair in m_vectors.Ways)
		{
			if (wayPair.Value.areaFlag == MapWay.eAreaFlag.COASTLINE)
				chains.Add(new List<int>(wayPair.Value.nodes));
		}

		while (chains.Count > 0)
		{
			List<int> ring = chains[0];
			chains.RemoveAt(0);
			List<int> next;
			// Appends the first chain that starts where the ring ends, minus its shared first
			// node: [1,2,3] then [3,4,1] gives [1,2,3,4,1].
			while (ring[0] != ring[ring.Count - 1] && (next = chains.Find(c => c[0] == ring[ring.Count - 1])) != null)
			{
				ring.AddRange(next.GetRange(1, next.Count - 1));
				chains.Remove(next);
			}
			// A ring that can't be closed is dropped.
			if (ring[0] != ring[ring.Count - 1])
				continue;

			Coastline coastline = new Coastline();
			// Stops before the last node, which repeats the first.
			for (int i = 0; i < ring.Count - 1; i++)
				coastline.Points.Add(MapUtils.MapToLocalPos(m_vectors.Nodes[ring[i]]));
			if (coastline.Points.Exists(m_bounds.Contains))
				CoastlinesProcessed.CoastlinesToRender.Add(coastline);
		}
	}
}
