/*
 * Builds and cleans up a road network of NavPoint objects. Points are created and linked in pairs;
 * then passes merge flagged or coincident points, split long links, drop tiny kinks, crop to a box
 * and remove parts that can't be reached. Every removal unlinks both sides before the game object
 * is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavPointManager
{
	public class Connection
	{
		public NavPoint a;
		public NavPoint b;
	}

	// A point between two connections goes when one of them is shorter than this.
	private const float SMALL_CONNECTION_LENGTH = 0.05f;

	static NavPointManager g_instance = null;

	public static NavPointManager Instance()
	{
		if (g_instance == null)
		{
			g_instance = new NavPointManager();
		}
		return g_instance;
	}

	private List<NavPoint> m_points = new List<NavPoint>();
	private List<Connection> m_badConnections = new List<Connection>();
	private List<NavPoint> m_orphans = new List<NavPoint>();
	/// <summary>
	/// Set by SetIsClosestToCentre; IdentifyOrphans keeps the network that holds it.
	/// </summary>
	private Connection m_closestToCentre;

	public void Clear()
	{
		foreach (NavPoint point in m_points)
		{
			// Skips points Unity has already destroyed, which compare equal to null.
			if (point != null)
				Object.DestroyImmediate(point.gameObject);
		}
		m_points.Clear();
		m_badConnections.Clear();
		m_orphans.Clear();
		m_closestToCentre = null;
	}

	public NavPoint CreateNavPoint(string name)
	{
		NavPoint point = new GameObject(name).AddComponent<NavPoint>();
		m_points.Add(point);
		return point;
	}

	public Connection Connect(NavPoint a, NavPoint b, string streetName)
	{
		a.AddConnection(b, streetName);
		b.AddConnection(a, streetName);
		// The returned Connection is only a record; the manager keeps it only when it is passed to
		// FlagBadConnection or SetIsClosestToCentre. Linking the same pair twice adds the link
		// twice.
		return new Connection { a = a, b = b };
	}

	public void FlagBadConnection(Connection connection)
	{
		m_badConnections.Add(connection);
	}

	public void SetIsClosestToCentre(Connection connection)
	{
		m_closestToCentre = connection;
	}

	// The two ends of each zero-length connection become one point.
	public void TidyUpBadConnections()
	{
		foreach (Connection connection in m_badConnections)
		{
			// An end destroyed by an earlier merge in this loop is skipped.
			if (connection.a != null && connection.b != null)
				Merge(connection.a, connection.b);
		}
		m_badConnections.Clear();
	}

	// Points left at the same place become one.
	public void ReconnectGraph()
	{
		for (int i = 0; i < m_points.Count; i++)
		{
			// j counts down, so a merge that removes m_points[j] leaves the lower, unvisited
			// indices in place; Vector3's == also treats very close positions as equal.
			for (int j = m_points.Count - 1; j > i; j--)
			{
				if (m_points[i].transform.position == m_points[j].transform.position)
					Merge(m_points[i], m_points[j]);
			}
		}
	}

	public void SplitLongConnections(float maxLength)
	{
		// Works on a snapshot, so the points it creates are not split again; maxLength must be
		// positive.
		foreach (NavPoint a in m_points.ToArray())
		{
			foreach (NavPoint b in a.connections)
			{
				Vector3 from = a.transform.position;
				Vector3 step = b.transform.position - from;
				// A link 2.5 long with maxLength 1 gives 3 parts, so new points go at 1/3 and 2/3
				// of the way, all carrying the street name.
				int parts = (int)System.Math.Ceiling(step.magnitude / maxLength);
				if (parts < 2)
					continue;

				string streetName = a.GetStreetName(b);
				a.RemoveConnection(b);
				b.RemoveConnection(a);
				NavPoint previous = a;
				for (int i = 1; i < parts; i++)
				{
					NavPoint point = CreatePointNear(a, from + step * ((float)i / parts));
					Connect(previous, point, streetName);
					previous = point;
				}
				Connect(previous, b, streetName);
			}
		}
	}

	public void SmoothSmallConnections()
	{
		foreach (NavPoint point in m_points.ToArray())
		{
			if (point == null)
				continue;
			NavPoint[] links = point.connections;
			// Only a point with exactly two links whose neighbours aren't already linked, so
			// joining the neighbours can't duplicate a link.
			if (links.Length != 2 || links[0].IsConnectedTo(links[1]))
				continue;
			if (Vector3.Distance(point.transform.position, links[0].transform.position) < SMALL_CONNECTION_LENGTH ||
			    Vector3.Distance(point.transform.position, links[1].transform.position) < SMALL_CONNECTION_LENGTH)
			{
				// The new link takes the street name of the link to links[0].
				string streetName = point.GetStreetName(links[0]);
				Remove(point);
				Connect(links[0], links[1], streetName);
			}
		}
	}

	// Connections leaving the bounds end at the edge; the points outside go.
	public void CropNetworkToBounds(Bounds bounds)
	{
		foreach (NavPoint point in m_points.ToArray())
		{
			Vector3 pos = point.transform.position;
			if (bounds.Contains(pos))
				continue;
			foreach (NavPoint other in point.connections)
			{
				Vector3 direction = other.transform.position - pos;
				float distance;
				// IntersectRay gives the distance from the outside point to where the link enters
				// the box; a link between two outside points is dropped with no edge point.
				if (bounds.Contains(other.transform.position) && bounds.IntersectRay(new Ray(pos, direction), out distance))
					Connect(other, CreatePointNear(point, pos + direction.normalized * distance), other.GetStreetName(point));
			}
			Remove(point);
		}
	}

	// The network's end points outside the play area.
	public List<NavPoint> CapPointsToPlayArea(Bounds bounds)
	{
		// Only reports these points; nothing is removed.
		return m_points.FindAll(point => point.connections.Length == 1 && !bounds.Contains(point.transform.position));
	}

	// Points cut off from the network holding the closest-to-centre connection (or else the largest network) are orphans; they go at the frame's end.
	public void IdentifyOrphans()
	{
		// Starts from end a, or from b when a has been destroyed.
		NavPoint start = m_closestToCentre == null ? null : m_closestToCentre.a != null ? m_closestToCentre.a : m_closestToCentre.b;
		HashSet<NavPoint> keep = start != null ? Network(start) : new HashSet<NavPoint>();
		if (start == null)
		{
			HashSet<NavPoint> seen = new HashSet<NavPoint>();
			foreach (NavPoint point in m_points)
			{
				if (seen.Contains(point))
					continue;
				HashSet<NavPoint> network = Network(point);
				seen.UnionWith(network);
				// Strictly larger, so among networks of equal size the first one found is kept.
				if (network.Count > keep.Count)
					keep = network;
			}
		}

		m_orphans = m_points.FindAll(point => !keep.Contains(point));
		foreach (NavPoint orphan in m_orphans)
		{
			m_points.Remove(orphan);
			Object.Destroy(orphan.gameObject);
		}
	}

	public NavPoint[] GetOrphanPoints()
	{
		// Read these before the frame ends; after that they compare equal to null.
		return m_orphans.ToArray();
	}

	private HashSet<NavPoint> Network(NavPoint start)
	{
		HashSet<NavPoint> network = new HashSet<NavPoint> { start };
		// Breadth first; HashSet.Add returning false keeps a point from being queued twice.
		Queue<NavPoint> open = new Queue<NavPoint>(network);
		while (open.Count > 0)
		{
			foreach (NavPoint next in open.Dequeue().connections)
			{
				if (network.Add(next))
					open.Enqueue(next);
			}
		}
		return network;
	}

	private NavPoint CreatePointNear(NavPoint near, Vector3 position)
	{
		NavPoint point = CreateNavPoint(near.name);
		// The new point takes near's name and parent, with no local rotation, at the given world
		// position.
		point.transform.parent = near.transform.parent;
		point.transform.localRotation = Quaternion.identity;
		point.transform.position = position;
		return point;
	}

	private void Merge(NavPoint keep, NavPoint gone)
	{
		foreach (NavPoint other in gone.connections)
		{
			// Moves gone's links to keep, except ones that lead to keep or that keep already has,
			// each with the street name it had towards gone.
			if (other != keep && !keep.IsConnectedTo(other))
				Connect(keep, other, other.GetStreetName(gone));
		}
		Remove(gone);
	}

	private void Remove(NavPoint point)
	{
		foreach (NavPoint other in point.connections)
			other.RemoveConnection(point);
		m_points.Remove(point);
		Object.DestroyImmediate(point.gameObject);
	}
}
