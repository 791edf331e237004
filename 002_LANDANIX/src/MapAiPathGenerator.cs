/*
 * Turns map vector data into a navigation graph of NavPoints, water and ground triangle lists, and
 * a set of spawn points chosen by angle, then rescans A* pathfinding. Build works from the vector
 * set given to SetVectorData and the bounds given to UpdateBounds. The two BuildWays overloads
 * work from one vector set or a list of tiles, and clear earlier results first. Each path feeds
 * road ways through BuildWay, which makes one NavPoint per node id and links consecutive nodes. It
 * then tidies the graph through NavPointManager, crops it to box bounds, drops orphans and picks
 * spawn points around the map centre. GetNodePos reads positions from the tile list when one is
 * set and from the single vector set otherwise, so the source must be in place before any way is
 * built.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapAiPathGenerator : MonoBehaviour
{
	/// <summary>
	/// Maps a vector node id to its NavPoint so that ways sharing a node reuse one point, which is
	/// what joins roads at junctions.
	/// </summary>
	private Dictionary<int, NavPoint> pointDictionary = new Dictionary<int, NavPoint>();
	/// <summary>
	/// Every NavPoint made here, plus the play-area points added in CapPointsToBounds; destroyed
	/// entries are dropped there and orphans in TrimOrphanTrees.
	/// </summary>
	private List<NavPoint> pointList = new List<NavPoint>();
	/// <summary>
	/// Spawn candidates: replaced by the result of CapPointsToPlayArea, stripped of orphans, then
	/// sorted twice in place by CreateSpawnPoints.
	/// </summary>
	private List<NavPoint> spawnPoints = new List<NavPoint>();
	/// <summary>
	/// Spawner objects created by CreateSpawnerAtNavPoint; Clear destroys each one.
	/// </summary>
	private List<GameObject> spawnPointGameObjects = new List<GameObject>();
	/// <summary>
	/// Flat triangle list: every three consecutive entries are one water triangle in world space.
	/// </summary>
	public List<Vector3> m_waterAreas = new List<Vector3>();
	/// <summary>
	/// Same triple layout as m_waterAreas, holding land triangles from coastlines or the fallback
	/// square.
	/// </summary>
	public List<Vector3> m_groundAreas = new List<Vector3>();
	public List<List<Vector3>> m_coastlines = new List<List<Vector3>>();	
	/// <summary>
	/// Side length of the visible cube before BuildBounds multiplies it by the map's x scale; ways
	/// and water entirely outside it are skipped.
	/// </summary>
	public float visibleBoundsLength = 5.5f;
	public float playAreaBoundsLength = 3.5f;
	public bool trimOrphanTrees = true;
	public bool capPointsOutsideBounds = true;
	public bool includePaths = false;
	public bool mergeNearNodes = false;
	public float mergeThreshold = 0.1f;
	/// <summary>
	/// When set, candidates closer than minAnglePreferred degrees to an accepted spawner are
	/// skipped at first, and minAngleDefinite is the looser limit used for the refill pass.
	/// </summary>
	public bool preventCloseSpawners = false;
	public int desiredSpawnpoints = 5;
	public float minAngleDefinite = 10.0f;
	public float minAnglePreferred = 30.0f;
	public bool m_buildAstarPathfinding = true;
	public bool m_createSpawnPointGameObjects = true;
	public GameObject m_spawnerPrefab;
	private Bounds m_visibleBox;
	private Bounds m_playAreaBox;
	private Bounds m_edgeOfAiBox;
	private Vector3 m_edgeOfAiBoundsCenter = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Unscaled size of the crop box used by CapPointsToBounds; BuildBounds multiplies both centre
	/// and size by the map scale.
	/// </summary>
	private Vector3 m_edgeOfAiBoundsSize = new Vector3(4.65f, 1.0f, 4.4f);

	private List<MapTileVectors> m_vectorTiles = null;
	private PoiVectors m_poiVectors = null;
	private MapBounds m_bounds;
	private Vector3 m_initialLocalPosition;

	private List<NavPoint> acceptedSpawnPoints = new List<NavPoint>();

	// Spawn points rejected for being too close to an accepted one; used to top up the spawnpoints.
	private List<NavPoint> rejectedSpawnPoints = new List<NavPoint>();	

	public bool m_reconnectGraphAfterCreateSpawnpoints = false;
	public VectorCleaner.Options m_vectorCleanerOptions = VectorCleaner.Options.create_v0;
	/// <summary>
	/// With cleaner options version 1 or above, this many spawn points are held back from the
	/// angle-gap passes and placed afterwards at the angles furthest from the others.
	/// </summary>
	private const int NUM_SPAWNPOINTS_FOR_NEW_METHOD = 2;

	/// <summary>
	/// Set in Awake, so Instance returns null until a generator has woken, and after that it
	/// returns the last one to wake.
	/// </summary>
	private static MapAiPathGenerator g_instance = null;
	public static MapAiPathGenerator Instance()
	{
		return g_instance;
	}

	/// <summary>
	/// connectionCount adds each way's node count, so a way of 4 nodes adds 4 rather than its 3
	/// segments.
	/// </summary>
	public void GetVectorStats(out int nodeCount, out int connectionCount)
	{
		nodeCount = m_poiVectors.Nodes.Count;
		connectionCount = 0;

		foreach (var way in m_poiVectors.Ways)
			connectionCount += way.Value.nodes.Count;
	}

	public int GetSupplyRoutesFromVectorData()
	{
		return m_poiVectors.m_supplyRouteCount;
	}

	public void SetDefaultOptions()
	{
		m_createSpawnPointGameObjects = true;
		// Resources.Load gives null when nothing is at the path, and CreateSpawnerAtNavPoint then
		// falls back to a small red cube.
		m_spawnerPrefab = Resources.Load("SpawnPoints/InGame") as GameObject;
		m_buildAstarPathfinding = true;
		m_reconnectGraphAfterCreateSpawnpoints = true;
		trimOrphanTrees = true;
		capPointsOutsideBounds = true;
	}

	void Awake()
	{
		g_instance = this;
		// Stored so BuildBounds can put the generator back at its start position before reading
		// the scale.
		m_initialLocalPosition = transform.localPosition;
	}

	/// <summary>
	/// Resets the graph lists, area lists and NavPointManager; accepted and rejected spawn points
	/// are left for CreateSpawnPoints to clear itself.
	/// </summary>
	public void Clear()
	{
		pointDictionary.Clear();
		pointList.Clear();
		spawnPoints.Clear();
		m_waterAreas.Clear();
		m_groundAreas.Clear();
		m_coastlines.Clear();

		// DestroyImmediate removes the spawners at once rather than at frame end, so a rebuild
		// straight after sees none of them.
		foreach (GameObject g in spawnPointGameObjects)
			DestroyImmediate(g);
		spawnPointGameObjects.Clear();

		NavPointManager.Instance().Clear();
	}

	public void UpdateBounds(MapBounds bounds)
	{
		m_bounds = bounds;
	}

	public void SetVectorData(PoiVectors vectors)
	{
		m_poiVectors = vectors;
	}
	
	private void BuildBounds()
	{
		// The boxes below sit at the world origin, not at this transform; only the x scale is
		// read, so the boxes stay cubes even with uneven scaling.
		transform.localPosition = m_initialLocalPosition;
		float mapScale = transform.lossyScale.x;

		// Example: visibleBoundsLength 5.5 at an x scale of 2 gives a visible cube 11 units per
		// side around the origin.
		m_visibleBox = new Bounds(Vector3.zero, Vector3.one * visibleBoundsLength * mapScale);
		m_playAreaBox = new Bounds(Vector3.zero, Vector3.one * playAreaBoundsLength * mapScale);
		// Centre and size scale together, so at scale 1 the crop box is 4.65 by 4.4 on x and z.
		m_edgeOfAiBox = new Bounds(m_edgeOfAiBoundsCenter * mapScale, m_edgeOfAiBoundsSize * mapScale);
	}

	public void Build()
	{
		// Clears the closest-to-centre marker before BuildWay may set a new one; Build never calls
		// Clear, so earlier points and areas remain unless the caller clears them first.
		NavPointManager.Instance().SetIsClosestToCentre(null);

		float buildStartTimeSeconds = Time.realtimeSinceStartup;

		// Nothing is built, not even bounds, when no vector set was given.
		if( m_poiVectors == null )
		{
			return;
		}

		// Cleaning runs only when the vector set is not yet marked cleaned; the same options'
		// version also selects the spawn method in CreateSpawnPoints.
		if( !m_poiVectors.m_cleaned )
		{
			VectorCleaner.CleanWays(m_poiVectors, m_bounds, m_vectorCleanerOptions);
		}

		BuildBounds();
		// Build all ways within bounds to start with
		foreach(var wayPair in m_poiVectors.Ways)
		{
			MapWay way = wayPair.Value;
			// Keeps a way whose lat/long box overlaps m_bounds; the strict comparisons drop ways
			// that only touch an edge.
			if( way.minCoord.Latitude < m_bounds.MaxCoord.Latitude && way.minCoord.Longitude < m_bounds.MaxCoord.Longitude &&
			    way.maxCoord.Latitude > m_bounds.MinCoord.Latitude && way.maxCoord.Longitude > m_bounds.MinCoord.Longitude )
			{
				// Standard way
				if( way.areaFlag == MapWay.eAreaFlag.NONE )
				{
					// Road types always become nav ways; any other plain way only when
					// includePaths is set.
					switch( way.layeredType )
					{
					case MapWay.eLayeredType.TRUNK:
					case MapWay.eLayeredType.TRUNK_LINK:
					case MapWay.eLayeredType.MINOR_ROAD:
					case MapWay.eLayeredType.MAIN_ROAD:
						{
							BuildWay(way.nodes, way.name);
							break;
						}
					default:
						{
							if(includePaths)
							{
								BuildWay(way.nodes, way.name);
							}
							break;
						}
					}
				}
				// Water way
				else if( way.areaFlag == MapWay.eAreaFlag.WATER )
				{
					bool renderWater = false;
					// The polygon uses every node but the last; points holds local x/y for
					// triangulation and points3d the world position at the same index, so triangle
					// indices apply to both.
					Vector2[] points = new Vector2[way.nodes.Count-1];
					Vector3[] points3d = new Vector3[way.nodes.Count-1];
					for(int i = 0; i < way.nodes.Count-1; i++)
					{
						Vector3 pos = GetNodePos(way.nodes[i]);
						points[i] = new Vector2(pos.x, pos.y);
						points3d[i] = MapUtils.MapToWorldPos(m_poiVectors.Nodes[way.nodes[i]]);
						// The way is triangulated only when at least one of its vertices lies in
						// the visible box.
						renderWater |= m_visibleBox.Contains(points3d[i]);
					}

					if(renderWater)
					{
						int[] tris = PolygonTriangulator.Triangulate( points );
												
						int triSets = tris.Length / 3;
						for( int trii = 0 ; trii < triSets ; ++trii )
						{
							int baseI = trii * 3;
							Vector3 v1 = points3d[tris[baseI + 0]];
							Vector3 v2 = points3d[tris[baseI + 1]];
							Vector3 v3 = points3d[tris[baseI + 2]];
							// Triangles with two equal vertices are dropped.
							if( v1 == v2 || v2 == v3 || v3 == v1 )
								continue;
							Vector3 d1 = v2 - v1;
							Vector3 d2 = v3 - v2;
							Vector3 d3 = v1 - v3;
							// Ray normalises its direction, so distance is in world units and is
							// compared with the edge's squared length: an edge of length 2 hit at
							// 1.5 gives 2.25 < 4 and counts.
							Ray r1 = new Ray(v1, d1);
							Ray r2 = new Ray(v2, d2);
							Ray r3 = new Ray(v3, d3);
							
							// A triangle is kept when any edge reaches the box within its own
							// length or its centroid lies inside the box.
							Vector3 centre = (v1 + v2 + v3) / 3;
							float distance;
							if( ( m_visibleBox.IntersectRay(r1, out distance) && ( (distance * distance) < d1.sqrMagnitude ) ) ||
							    ( m_visibleBox.IntersectRay(r2, out distance) && ( (distance * distance) < d2.sqrMagnitude ) ) ||
							    ( m_visibleBox.IntersectRay(r3, out distance) && ( (distance * distance) < d3.sqrMagnitude ) ) ||
								m_visibleBox.Contains(centre))
							{
								m_waterAreas.Add(v1);
								m_waterAreas.Add(v2);
								m_waterAreas.Add(v3);
							}
						}
					}
				}
			}
		}

		// Orphans are trimmed before CreateSpawnPoints so no spawner is chosen on a detached
		// piece; long links are split only after spawning and reconnection.
		BuildSeaSurface();
		NavPointManager.Instance().TidyUpBadConnections();

		if(mergeNearNodes)
			MergeNearNodes();

		if(capPointsOutsideBounds)
			CapPointsToBounds();

		if(trimOrphanTrees)
			TrimOrphanTrees();

		CreateSpawnPoints();

		if(m_reconnectGraphAfterCreateSpawnpoints)
		{
			NavPointManager.Instance().ReconnectGraph();
			TrimOrphanTrees();
		}

		// Uses A*'s maxNearestNodeDistance as the split length, so AstarPath.active must exist
		// here even when m_buildAstarPathfinding is off.
		NavPointManager.Instance().SplitLongConnections(AstarPath.active.maxNearestNodeDistance);
		NavPointManager.Instance().SmoothSmallConnections();

		if(m_buildAstarPathfinding)
			AstarPath.active.Scan();

		Debug.Log("Finished building AI " + (Time.realtimeSinceStartup - buildStartTimeSeconds));
	}

	private void BuildSeaSurface()
	{		
		// Runs the coastline processor in LAND mode over the world rectangle of m_bounds, taking x
		// and y as the 2D axes.
		CoastlineProcessor coastlineBuilder = new CoastlineProcessor(m_poiVectors, CoastlineProcessor.eBuildMode.LAND);
		Vector3 minBound = m_bounds.WorldCentre - (m_bounds.WorldSize * 0.5f);
		Vector3 maxBound = m_bounds.WorldCentre + (m_bounds.WorldSize * 0.5f);
		Bounds2d boundsToBuildSeaSurfaceFor = new Bounds2d(minBound.x, minBound.y, maxBound.x, maxBound.y);
		coastlineBuilder.SetProcessingBounds(boundsToBuildSeaSurfaceFor);
		coastlineBuilder.Process();

		int coastlinesProcessed = 0;
		var coastlines = coastlineBuilder.CoastlinesProcessed;
		if (coastlines.CoastlinesToRender.Count > 0) 
		{
			for (int ci = 0; ci < coastlines.CoastlinesToRender.Count; ci++) 
			{
				// Only coastlines wholly inside that rectangle are used; each is triangulated on
				// its 2D points, and the vertices are moved into world space by the TileManager's
				// transform.
				if (boundsToBuildSeaSurfaceFor.IsInside(coastlines.CoastlinesToRender[ci].Points)) 
				{
					Vector2[] points = coastlines.CoastlinesToRender[ci].Points.ToArray ();
					int[] tris = PolygonTriangulator.Triangulate (points);
					
					// slow way, but we're only doing this once at a time
					var verts = new List<Vector3>(points.Length);
					for (int j = 0; j < points.Length; j++)
						verts.Add( TileManager.Instance().transform.TransformPoint( points[j] ) );

					m_coastlines.Add(verts);

					int triSets = tris.Length / 3;
					for (int t = 0; t < triSets; t++) 
					{
						int baseI = t * 3;
						m_groundAreas.Add(verts[tris[baseI + 0]]) ;
						m_groundAreas.Add(verts[tris[baseI + 1]]) ;
						m_groundAreas.Add(verts[tris[baseI + 2]]) ;
					}
					coastlinesProcessed++;
				}
			}
		}
		
		// as a fallback, just make one big one...
		if (coastlinesProcessed == 0)
		{
			// Two triangles cover the visible box at y 0: (min x, min z), (min x, max z), (max x,
			// min z), then the opposite corner with the same two shared corners.
			m_groundAreas.Add(new Vector3(m_visibleBox.min.x, 0, m_visibleBox.min.z)) ;
			m_groundAreas.Add(new Vector3(m_visibleBox.min.x, 0, m_visibleBox.max.z)) ;
			m_groundAreas.Add(new Vector3(m_visibleBox.max.x, 0, m_visibleBox.min.z)) ;
			
			m_groundAreas.Add(new Vector3(m_visibleBox.max.x, 0, m_visibleBox.max.z)) ;
			m_groundAreas.Add(new Vector3(m_visibleBox.max.x, 0, m_visibleBox.min.z)) ;
			m_groundAreas.Add(new Vector3(m_visibleBox.min.x, 0, m_visibleBox.max.z)) ;
		}
	}

	// Parses paths from a single set of POI vectors and renders all the relevant networks
	

	public void BuildWays(PoiVectors poiVectors, MapBounds bounds)
	{
		// Initialise
		BuildBounds();
		// Bounds are built before Clear; the way filter uses the bounds argument, while the stored
		// vector set is what GetNodePos and GetOrMakePointForNode read.
		Clear();
		m_poiVectors = poiVectors;
				
		foreach(var wayPair in m_poiVectors.Ways)
		{
			MapWay way = wayPair.Value;
			if( way.minCoord.Latitude < bounds.MaxCoord.Latitude && way.minCoord.Longitude < bounds.MaxCoord.Longitude &&
			    way.maxCoord.Latitude > bounds.MinCoord.Latitude && way.maxCoord.Longitude > bounds.MinCoord.Longitude &&
			    way.areaFlag == MapWay.eAreaFlag.NONE)
			{
				switch( way.layeredType )
				{
				case MapWay.eLayeredType.TRUNK:
				case MapWay.eLayeredType.TRUNK_LINK:
				case MapWay.eLayeredType.MINOR_ROAD:
				case MapWay.eLayeredType.MAIN_ROAD:
					{
						BuildWay(way.nodes, way.name);
						break;
					}
				default:
					{
						if(includePaths)
						{
							BuildWay(way.nodes, way.name);
						}
						break;
					}
				}
			}
		}

		// Unlike Build, orphans are trimmed before merging and again after cropping, and there is
		// no sea surface, reconnection or connection splitting.
		NavPointManager.Instance().TidyUpBadConnections();
		
		if(trimOrphanTrees)
			TrimOrphanTrees();

		if(mergeNearNodes)
			MergeNearNodes();

		if(capPointsOutsideBounds)
		{
			CapPointsToBounds();
			if(trimOrphanTrees)
				TrimOrphanTrees();
		}

		CreateSpawnPoints();

		// Dropping the vector set stops later node lookups from reading it.
		m_poiVectors = null;

		AstarPath.active.Scan();
	}

	public void BuildWays(List<MapTileVectors> vectorTiles, MapBounds bounds)
	{
		// Initialise
		BuildBounds();
		Clear();
		// With the tile list set, GetNodePos searches tiles in order, so a node id present in
		// several tiles takes the first tile's position.
		m_vectorTiles = vectorTiles;
		
		//Render each set of POI vectors		
		foreach(MapTileVectors tileVectors in m_vectorTiles)
		{
			// Begin by rendering all the main roads
			foreach( var wayPair in tileVectors.Ways )
			{
				if( wayPair.Value.minCoord.Latitude < bounds.MaxCoord.Latitude && wayPair.Value.minCoord.Longitude < bounds.MaxCoord.Longitude &&
				    wayPair.Value.maxCoord.Latitude > bounds.MinCoord.Latitude && wayPair.Value.maxCoord.Longitude > bounds.MinCoord.Longitude &&
				    wayPair.Value.areaFlag == MapWay.eAreaFlag.NONE)
				{
					switch( wayPair.Value.layeredType )
					{
					case MapWay.eLayeredType.TRUNK:
					case MapWay.eLayeredType.TRUNK_LINK:
					case MapWay.eLayeredType.MINOR_ROAD:
					case MapWay.eLayeredType.MAIN_ROAD:
					{
						BuildWay(wayPair.Value.nodes, wayPair.Value.name);
						break;
					}
					default:
					{
						if(includePaths)
						{
							BuildWay(wayPair.Value.nodes, wayPair.Value.name);
						}
						break;
					}
					}
				}
			}
		}
		
		NavPointManager.Instance().TidyUpBadConnections();
		
		if(trimOrphanTrees)
			TrimOrphanTrees();

		if(mergeNearNodes)
			MergeNearNodes();
		
		if(capPointsOutsideBounds)
		{
			CapPointsToBounds();
			if(trimOrphanTrees)
				TrimOrphanTrees();
		}
		
		CreateSpawnPoints();

		// Cleared once the graph is built so GetNodePos stops searching these tiles.
		m_vectorTiles = null;

		AstarPath.active.Scan();
	}

	private void CreateSpawnPoints()
	{
		// Cleaner options version 1 or above turns on the held-back extra spawn points.
		bool useNewSpawnpointCreationMethod = (m_vectorCleanerOptions.version >= 1);

		acceptedSpawnPoints.Clear();
		rejectedSpawnPoints.Clear();
		
		// Example: desiredSpawnpoints 5 with the newer method gives 3 from the gap passes and up
		// to 2 extras.
		int desiredSpawnpointsForThisMethod = desiredSpawnpoints;
		if (useNewSpawnpointCreationMethod)
			desiredSpawnpointsForThisMethod -= NUM_SPAWNPOINTS_FOR_NEW_METHOD;		
		
		// Each candidate's angle in degrees comes from its local x and y around the origin, in the
		// range -180 to 180.
		foreach( NavPoint point in spawnPoints )
			point.angle = Mathf.Atan2(point.transform.localPosition.y, point.transform.localPosition.x) * Mathf.Rad2Deg;
		spawnPoints.Sort( delegate(NavPoint a, NavPoint b) { return a.angle.CompareTo(b.angle) ; } );

		int numberOfPoints = spawnPoints.Count;
		for( int i = 0 ; i < numberOfPoints ; i++ )
		{
			// The two neighbours wrap around the sorted list, so the first point's "before" is the
			// last point. With one point, before, current and next are the same point and its
			// angleToNext is 0.
			NavPoint before = spawnPoints[(i + numberOfPoints - 1) % numberOfPoints];
			NavPoint current = spawnPoints[i];
			NavPoint next = spawnPoints[(i + 1) % numberOfPoints];
			current.angleToNext = Mathf.Abs(Mathf.DeltaAngle(before.angle, current.angle)) + Mathf.Abs(Mathf.DeltaAngle(current.angle, next.angle));
		}		
		// Example: angles -160, 0, 10 and 100 give gap sums 260, 170, 100 and 190, so the order
		// becomes -160, 100, 0, 10, putting points in sparse directions first.
		spawnPoints.Sort ( delegate(NavPoint a, NavPoint b) { return b.angleToNext.CompareTo(a.angleToNext); } );
		
		// try and create the desired number of spawnpoints, but NOT closer together than 'minAnglePreferred'
		int spawnPointsCreated = 0;
		for( int j = 0 ; j < numberOfPoints ;j++ )
		{
			NavPoint potentialSpawnPoint = spawnPoints[j];
			// IsTooCloseToExistingSpawners records each rejected point itself, which is what fills
			// rejectedSpawnPoints for the relaxed pass.
			if( preventCloseSpawners && IsTooCloseToExistingSpawners(potentialSpawnPoint, minAnglePreferred ) )
				continue;				
			
			CreateSpawnerAtNavPoint(potentialSpawnPoint);
			
			spawnPointsCreated++;
			if( spawnPointsCreated == desiredSpawnpointsForThisMethod )
				break;
		}
		
		// if needs be, relax the restrictions on the angle between the spawns (and fill the spawnpoint count to the 'desired' value)
		if( (spawnPointsCreated < desiredSpawnpointsForThisMethod) && preventCloseSpawners)
		{
			// The count is taken once, so points that the relaxed check appends again are not
			// revisited.
			int numPotentialSpawnPoints = rejectedSpawnPoints.Count;
			for( int j = 0 ; j < numPotentialSpawnPoints ; j++)
			{
				NavPoint potentialSpawnPoint = rejectedSpawnPoints[j];
				if( IsTooCloseToExistingSpawners(potentialSpawnPoint, minAngleDefinite ) )
					continue;
				
				CreateSpawnerAtNavPoint(potentialSpawnPoint);

				spawnPointsCreated++;
				if( spawnPointsCreated == desiredSpawnpointsForThisMethod )
					break;
			}		
		}    
		
		if (useNewSpawnpointCreationMethod)
		{
			// add the extra spawnpoints at the angles furthest from any existing spawner
			for( int extra = 0 ; extra < NUM_SPAWNPOINTS_FOR_NEW_METHOD ; extra++ )
			{
				// Picks the unaccepted candidate whose nearest accepted spawner is furthest away
				// in angle: with spawners at 0 and 90, a point at -135 (135 from both) beats one
				// at 45.
				int bestIndex = -1;
				float bestAngularDistance = 0.0f;
				for( int j = 0 ; j < numberOfPoints ; j++ )
				{
					NavPoint candidate = spawnPoints[j];
					if( acceptedSpawnPoints.Contains(candidate) )
						continue;

					// With no accepted spawners the distance stays at float.MaxValue and the first
					// candidate wins; a candidate at exactly an accepted angle scores 0 and is
					// never picked.
					float closestAngularDistance = float.MaxValue;
					foreach( NavPoint existingSpawnPoint in acceptedSpawnPoints )
						closestAngularDistance = Mathf.Min(closestAngularDistance, Mathf.Abs(Mathf.DeltaAngle(existingSpawnPoint.angle, candidate.angle)));

					if( closestAngularDistance > bestAngularDistance )
					{
						bestAngularDistance = closestAngularDistance;
						bestIndex = j;
					}
				}

				// Each extra joins acceptedSpawnPoints, so the second extra is measured against
				// the first as well.
				if( bestIndex != -1 )
					CreateSpawnerAtNavPoint(spawnPoints[bestIndex]);
			}
		}
	}

	/// <summary>
	/// Extras are counted too, so with the newer method the gap passes and the extra step together
	/// must reach desiredSpawnpoints.
	/// </summary>
	public bool WereEnoughSpawnPointsCreated()
	{
		return (acceptedSpawnPoints.Count >= desiredSpawnpoints);
	}

	private bool IsTooCloseToExistingSpawners(NavPoint potentialSpawnPoint, float minAngle)
	{
		foreach( NavPoint existingSpawnPoint in acceptedSpawnPoints )
		{
			// DeltaAngle wraps, so 170 and -170 are 20 degrees apart.
			float angularDistance = Mathf.Abs(Mathf.DeltaAngle(existingSpawnPoint.angle, potentialSpawnPoint.angle));
			if( angularDistance < minAngle)
			{						
				rejectedSpawnPoints.Add(potentialSpawnPoint);					
				return true;
			}
		}

		return false;
	}

	private void CreateSpawnerAtNavPoint(NavPoint potentialSpawnPoint)
	{
		// The point is accepted even when no object is made, so angle checks and
		// WereEnoughSpawnPointsCreated still work with m_createSpawnPointGameObjects off.
		acceptedSpawnPoints.Add(potentialSpawnPoint);

		if( !m_createSpawnPointGameObjects )
			return;

		GameObject spawnerGo;
		if( m_spawnerPrefab )
			spawnerGo = GameObject.Instantiate(m_spawnerPrefab);			
		else
		{
			spawnerGo = GameObject.CreatePrimitive (PrimitiveType.Cube);
			spawnerGo.transform.localScale = Vector3.one * 0.2f;
			spawnerGo.GetComponent<Renderer> ().material.color = Color.red;   
		}

		// Parented to the NavPoint at zero offset; the look rotation turns the spawner's forward
		// axis along the point's up axis.
		spawnerGo.transform.parent = potentialSpawnPoint.transform;
		spawnerGo.transform.localRotation = Quaternion.LookRotation (Vector3.up, Vector3.back);
		spawnerGo.transform.localPosition = Vector3.zero;
		spawnerGo.name = "Spawn " + potentialSpawnPoint.name;
		spawnPointGameObjects.Add (spawnerGo);
	}

	// Crops any nodes which are ouside the bounds and readjusts any connections so no connections are to nodes outside the bouns	
	private void CapPointsToBounds()
	{
		// Crops to the edge-of-AI box first, then takes the play-area points as the new spawn
		// candidates.
		NavPointManager.Instance().CropNetworkToBounds(m_edgeOfAiBox);
		spawnPoints = NavPointManager.Instance().CapPointsToPlayArea(m_playAreaBox);

		pointList.AddRange(spawnPoints);
		// Entries whose Unity objects have been destroyed compare equal to null and are removed
		// here.
		pointList.RemoveAll(delegate(NavPoint point) {return point == null;});
	}

	private void MergeNearNodes()
	{		
		Debug.LogError( "MergeNearNodes is broken. Needs to be moved to NavPointManager" );

		// Lengths are compared squared: mergeThreshold 0.1 gives 0.01, so a 0.05 link (0.0025) is
		// merged.
		float sqrMergeThreshold = mergeThreshold * mergeThreshold;
		foreach(NavPoint point in pointList)
		{
			if( point == null )
				continue;

			for(int i = 0; i < point.connections.Length;i++)
			{
				NavPoint connectedPoint = point.connections[i];
				Vector3 delta = connectedPoint.transform.position - point.transform.position;
				// The zero check still merges coincident points when mergeThreshold is 0.
				if( delta == Vector3.zero || delta.sqrMagnitude < sqrMergeThreshold )
				{
					DebugUtils.LogDan("0 length connection between " + point.gameObject.name + " and " + connectedPoint.gameObject.name);

					// Remove connections between points
					connectedPoint.RemoveConnection(point);
					point.RemoveConnection(connectedPoint);

					// Take over all other connections from one of these points
					for( int j = 0; j < connectedPoint.connections.Length;j++ )
					{
						// Each of the neighbour's other links moves to this point with its street
						// name; a point already linked here is only unlinked from the neighbour.
						NavPoint otherPoint = connectedPoint.connections[j];
						string street = otherPoint.GetStreetName(connectedPoint);
						otherPoint.RemoveConnection(connectedPoint);
						if(point.IsConnectedTo(otherPoint))
							continue;
						point.AddConnection(otherPoint, street);
						otherPoint.AddConnection(point, street);
					}
					// Destroy the other point
					DestroyImmediate(connectedPoint.gameObject);
					// i is stepped back so the same slot is read again after the removal.
					i--;
				}
			}
		}
	}

	private void TrimOrphanTrees()
	{
		// Must do this after allowing the first bounds check or nearby start points may affect the outcome
		NavPointManager.Instance().IdentifyOrphans();
		// Orphans leave the local lists as well, so CreateSpawnPoints never picks one.
		NavPoint[] orphans = NavPointManager.Instance().GetOrphanPoints();
		foreach(NavPoint orphan in orphans)
		{
			pointList.Remove(orphan);
			spawnPoints.Remove(orphan);
		}
	}

	private NavPoint GetOrMakePointForNode(int node)
	{
		// A node seen before returns its existing point, which is how ways sharing a node id get
		// linked.
		if(pointDictionary.ContainsKey(node))
			return pointDictionary[node];

		Vector3 pos = GetNodePos( node );
		bool insidePlayArea = m_poiVectors != null && m_poiVectors.IsNodeInsidePlayArea(node);

		// Named by node id and placed in this generator's local space at the node's map position;
		// play-area membership is false when no vector set is loaded.
		NavPoint point = NavPointManager.Instance().CreateNavPoint(node.ToString());
		point.transform.parent = transform;
		point.transform.localRotation = Quaternion.identity;
		point.transform.localPosition = pos;
		point.transform.localScale = Vector3.one;
		point.m_inPlayArea = insidePlayArea;

		pointDictionary.Add(node, point);
		pointList.Add(point);
		return point;
	}

	private void BuildWay(List<int> nodes, string streetName)
	{
		// Walks consecutive node pairs, so a way of n nodes gives at most n-1 links.
		for(int i = 0; i < nodes.Count - 1; i++)
		{
			// A repeated node id would link a point to itself, so the pair is logged and skipped.
			if( nodes[i] == nodes[i + 1] )
			{
				Debug.LogError("Node " + nodes[i] + " is connected to itself");
				continue;
			}

			int nodeIndex = nodes[i];
			int nextNodeIndex = nodes[i + 1];
			Vector3 posInMapSpace = GetNodePos(nodeIndex);
			Vector3 nextPosInMapSpace = GetNodePos(nextNodeIndex);

			Vector3 pos = transform.TransformPoint(posInMapSpace);
			Vector3 nextPos = transform.TransformPoint(nextPosInMapSpace);

			// Must check each node individually so that we can build the relevant ways of nodes
			// at the edge of the bounds
			if( m_visibleBox.Contains(pos) || m_visibleBox.Contains(nextPos) )
			{
				NavPoint point = GetOrMakePointForNode(nodeIndex);
				NavPoint nextPoint = GetOrMakePointForNode(nextNodeIndex);

				// Stops a repeated pair, within one way or across ways sharing a segment, from
				// adding a second connection.
				if(point.IsConnectedTo(nextPoint))
					continue;

				NavPointManager.Connection connection = NavPointManager.Instance().Connect(point, nextPoint, streetName);

				if (m_poiVectors != null && m_poiVectors.AreClosestToCentre (nodeIndex, nextNodeIndex)) 
					NavPointManager.Instance ().SetIsClosestToCentre (connection);

				// Two distinct nodes at the same world position make a zero-length link, flagged
				// for TidyUpBadConnections.
				if(pos == nextPos)
				{
					NavPointManager.Instance().FlagBadConnection(connection);
				}
			}
		}
	}

	private Vector3 GetNodePos(int nodeID)
	{
		// The tile list is preferred over the single vector set, and a node found in no tile gives
		// the origin.
		if( m_vectorTiles != null )
		{
			foreach( MapTileVectors tileVectors in m_vectorTiles )
			{
				if( tileVectors.Nodes.ContainsKey(nodeID) )
				{
					MapCoord coord = tileVectors.Nodes[nodeID];
					return MapUtils.MapToLocalPos(coord);
				}
			}
		}
		else if( m_poiVectors != null )
		{
			return MapUtils.MapToLocalPos(m_poiVectors.Nodes[nodeID]);
		}
		return Vector3.zero;
	}


	/// <summary>
	/// Draws the visible box in red and the crop box in yellow as flat outlines, then every water
	/// triangle in cyan and ground triangle in green.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Vector3 size = m_visibleBox.size;
		size.y = 0.05f;
		Gizmos.DrawWireCube(m_visibleBox.center, size);

		Gizmos.color = Color.yellow;
		size = m_edgeOfAiBox.size;
		size.y = 0.05f;
		Gizmos.DrawWireCube(m_edgeOfAiBox.center, size);
		
		Gizmos.color = Color.cyan;
		int waterTriangles = m_waterAreas.Count / 3;
		for(int i = 0; i < waterTriangles; i++)
		{
			int baseI = i * 3;
			Gizmos.DrawLine(m_waterAreas[baseI], m_waterAreas[baseI+1]);
			Gizmos.DrawLine(m_waterAreas[baseI+1], m_waterAreas[baseI+2]);
			Gizmos.DrawLine(m_waterAreas[baseI+2], m_waterAreas[baseI]);
		}
		Gizmos.color = Color.green;
		int groundTriangles = m_groundAreas.Count / 3;
		for(int i = 0; i < groundTriangles; i++)
		{
			int baseI = i * 3;
			Gizmos.DrawLine(m_groundAreas[baseI], m_groundAreas[baseI+1]);
			Gizmos.DrawLine(m_groundAreas[baseI+1], m_groundAreas[baseI+2]);
			Gizmos.DrawLine(m_groundAreas[baseI+2], m_groundAreas[baseI]);
		}
	}
}
