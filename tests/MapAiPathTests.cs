/*
 * Builds an AI road network from map vector data and checks the scene it leaves behind. Scene
 * resets the test scene, the NavPointManager singleton, MapUtils.m_metresPerUnit and the A*
 * object, so every test calls it, or resets directly, before anything else. Map supplies one fixed
 * set of nodes and ways. The tests feed that set to Build, or to BuildWays either whole or split
 * into tiles. They then read the NavPoint children, the spawn renderers, the area lists, the gizmo
 * records and the orphan and cropping helpers of NavPointManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MapWay.eAreaFlag;
using static MapWay.eLayeredType;

namespace Tests;

using Assert = Xunit.Assert;

public class MapAiPathTests
{
    // At the equator 0.001 degrees make one map unit.
    static MapCoord C(float x, float y) => new MapCoord(y * 0.001, x * 0.001);
    /// <summary>
    /// A 5 by 5 unit box centred on the origin, so way ends such as node 5 at (4, 1) or node 9 at
    /// (0, 4) lie outside it.
    /// </summary>
    static readonly MapBounds Bounds = new MapBounds { MinCoord = C(-2.5f, -2.5f), MaxCoord = C(2.5f, 2.5f) };

    // The map lies on the world's x/z plane; the generator sits under the tiles.
    static MapAiPathGenerator Scene(float maxConnection = 100f)
    {
        // Reset comes first so objects and singletons left by an earlier test do not leak into
        // this one.
        TestScene.Reset();
        NavPointManager.Instance().Clear();
        // One map unit is 0.001 degrees, so this is the arc of 0.001 degrees on a sphere of radius
        // 6378137 metres, about 111.3 metres.
        MapUtils.m_metresPerUnit = 6378137 * System.Math.PI / 180000;
        GameObject tiles = TestScene.Make("Tiles", null, typeof(TileManager));
        MapAiPathGenerator gen = TestScene.Make("AI", tiles.transform, typeof(MapAiPathGenerator)).GetComponent<MapAiPathGenerator>();
        // Turning the tiles 90 degrees about x puts map y onto world z. The generator inherits
        // this as a child, which is why node 31 at map (1.2, 0.5) comes out at world (1.2, 0,
        // 0.5).
        tiles.transform.localRotation = Quaternion.Euler(90, 0, 0);
        // The first test passes 1 here and then expects no built connection to be longer than 1
        // unit.
        TestScene.Make("A*", null, typeof(AstarPath)).GetComponent<AstarPath>().maxNearestNodeDistance = maxConnection;
        return gen;
    }

    /// <summary>
    /// Keys the new way by the current count, so ways are numbered 0, 1, 2 in the order added. Its
    /// bounds are the smallest and largest latitude and longitude of its nodes. Every node id must
    /// already be in v.Nodes or the lookup throws.
    /// </summary>
    static void Way(MapTileVectors v, MapWay.eLayeredType type, MapWay.eAreaFlag flag, params int[] nodes)
    {
        MapCoord[] c = nodes.Select(n => v.Nodes[n]).ToArray();
        v.Ways.Add(v.Ways.Count, new MapWay { name = "way" + v.Ways.Count, layeredType = type, areaFlag = flag, nodes = nodes.ToList(),
            minCoord = new MapCoord(c.Min(p => p.Latitude), c.Min(p => p.Longitude)), maxCoord = new MapCoord(c.Max(p => p.Latitude), c.Max(p => p.Longitude)) });
    }

    // Crossing roads, a dead end, a path, a way repeating a node that runs out of the play area, an orphan road, a lake and an island.
    static PoiVectors Map()
    {
        PoiVectors v = new PoiVectors();
        // Flat triples of node id, x and y in map units.
        float[] n = { 1,-4,0, 2,-1.5f,0, 3,0,0, 4,1.5f,0, 5,4,1, 6,0,-4, 7,0,-1.5f, 8,0,1.5f, 9,0,4, 10,2,1.6f, 11,-1,-1, 12,-1,1.5f,
            13,2,-1, 14,2.2f,-2, 15,-3.5f,2, 20,-2,-2, 21,-1,-2, 22,-1,-1.5f, 23,-2,-1.5f, 30,0.5f,0.5f, 31,1.2f,0.5f, 32,1.2f,1.2f, 33,0.5f,1.2f };
        for (int i = 0; i < n.Length; i += 3)
            v.Nodes[(int)n[i]] = C(n[i + 1], n[i + 2]);
        // Way 0. Ways 0 and 1 cross at node 3, which a later test expects to have four
        // connections.
        Way(v, TRUNK, NONE, 1, 2, 3, 4, 5);
        Way(v, MAIN_ROAD, NONE, 6, 7, 3, 8, 9);
        Way(v, MINOR_ROAD, NONE, 4, 10);
        // Way 3, a path, whose end node 11 must not appear in the built network.
        Way(v, PATH, NONE, 7, 11);
        // Way 4 lists node 8 twice, which BuildWays reports as the error "Node 8 is connected to
        // itself".
        Way(v, MINOR_ROAD, NONE, 8, 8, 12, 15);
        // Way 5 touches no other way, so it is the orphan that must be removed.
        Way(v, MINOR_ROAD, NONE, 13, 14);
        // A closed ring, first and last node both 20, flagged as water.
        Way(v, MINOR_ROAD, WATER, 20, 21, 22, 23, 20);
        // The coastline is split over two ways that meet at nodes 32 and 30.
        Way(v, MINOR_ROAD, COASTLINE, 30, 31, 32);
        Way(v, MINOR_ROAD, COASTLINE, 32, 33, 30);
        return v;
    }

    /// <summary>
    /// Parses every Renderer name under the generator from its seventh character on as a node id,
    /// then lists the ids sorted. Spawn markers must therefore be named with a six-character prefix
    /// followed by the id, and any other Renderer here makes int.Parse throw.
    /// </summary>
    static string Spawns(MapAiPathGenerator gen) => string.Join(" ", gen.gameObject.GetComponentsInChildren<Renderer>().Select(r => int.Parse(r.name.Substring(6))).OrderBy(i => i));

    [Fact]
    public void BuildMakesTheNetworkSpawnersWaterAndGround()
    {
        MapAiPathGenerator gen = Scene(1f);
        PoiVectors map = Map();
        gen.SetVectorData(map);
        gen.UpdateBounds(Bounds);
        gen.Build();
        // One frame lets destroyed objects disappear before they are counted.
        TestScene.Run(1);

        NavPoint[] points = gen.gameObject.GetComponentsInChildren<NavPoint>();
        // Node 13 belongs to the orphan way and node 11 to the path, so neither may survive.
        Assert.DoesNotContain(points, p => p.name == "13" || p.name == "11");
        Assert.All(points, p => Assert.All(p.connections, q => Assert.True(Vector3.Distance(p.transform.position, q.transform.position) <= 1.0001f)));
        // The expected spawns are the five way ends lying outside the bounds: 1, 5, 6 and 9 of the
        // crossing roads and 15 at the end of way 4.
        Assert.Equal("1 5 6 9 15", Spawns(gen));
        Assert.True(gen.WereEnoughSpawnPointsCreated());
        Assert.Equal(3, gen.GetSupplyRoutesFromVectorData());
        int nodes, connections;
        gen.GetVectorStats(out nodes, out connections);
        // 23 is every node id in the vector data, removed ones such as 11 and 13 included.
        Assert.Equal((23, 30), (nodes, connections));
        Assert.Equal((6, 6), (gen.m_waterAreas.Count, gen.m_groundAreas.Count));
        Assert.Equal(new Vector3(1.2f, 0, 0.5f), gen.m_coastlines.Single()[1]);
        // Build must scan the A* graph exactly once.
        Assert.Equal(1, AstarPath.active.m_scanCount);

        gen.SendMessage("OnDrawGizmosSelected");
        Assert.Equal(14, Gizmos.records.Count);
        Assert.Equal(new Vector3(5.5f, 0.05f, 5.5f), Gizmos.records[0].to);

        // Clear must remove every NavPoint under the generator.
        gen.Clear();
        Assert.Empty(gen.gameObject.GetComponentsInChildren<NavPoint>());
    }

    [Fact]
    public void BuildWaysFromPoiVectorsLogsTheRepeatedNode()
    {
        MapAiPathGenerator gen = Scene();
        List<string> errors = new List<string>();
        // Collects only Error-type messages. The handler is removed right after BuildWays, so
        // later logging is not captured.
        Application.LogCallback log = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
        Application.logMessageReceived += log;
        gen.BuildWays(Map(), Bounds);
        Application.logMessageReceived -= log;
        TestScene.Run(1);
        Assert.Equal(new[] { "Node 8 is connected to itself" }, errors);
        // BuildWays on the whole map must give the same spawns as SetVectorData, UpdateBounds and
        // Build.
        Assert.Equal("1 5 6 9 15", Spawns(gen));
    }

    [Fact]
    public void BuildWaysFromTilesJoinsThemAtSharedNodes()
    {
        MapAiPathGenerator gen = Scene();
        PoiVectors map = Map();
        MapTileVectors[] tiles = { new MapTileVectors(), new MapTileVectors() };
        // Way 0 goes to the first tile and ways 1, 2 and 5 to the second. Each tile gets only the
        // nodes of its own ways, so node 3 exists in both.
        foreach (int w in new[] { 0, 1, 2, 5 })
        {
            MapTileVectors tile = tiles[w == 0 ? 0 : 1];
            tile.Ways[w] = map.Ways[w];
            map.Ways[w].nodes.ForEach(n => tile.Nodes[n] = map.Nodes[n]);
        }
        gen.BuildWays(tiles.ToList(), Bounds);
        TestScene.Run(1);
        // Node 3 links to 2 and 4 from one tile and to 7 and 8 from the other, so four connections
        // show the shared node was merged rather than duplicated.
        Assert.Equal(4, gen.gameObject.GetComponentsInChildren<NavPoint>().Single(p => p.name == "3").connections.Length);
        // Without way 4 there is no node 15, and node 10 from way 2 is expected among the spawns
        // instead.
        Assert.Equal("1 5 6 9 10", Spawns(gen));
    }

    [Fact]
    public void TriangulatesAConcavePolygonEitherWay()
    {
        // An L shape: a 2 by 2 square missing its 1 by 1 top-right corner, so its area is 3.
        Vector2[] shape = { new(0, 0), new(2, 0), new(2, 1), new(1, 1), new(1, 2), new(0, 2) };
        // Runs once per winding order, the reversed copy turning the other way round.
        foreach (Vector2[] points in new[] { shape, shape.Reverse().ToArray() })
        {
            int[] tris = PolygonTriangulator.Triangulate(points);
            float area = 0;
            for (int i = 0; i < tris.Length; i += 3)
            {
                Vector2 a = points[tris[i]], b = points[tris[i + 1]], c = points[tris[i + 2]];
                // Half the absolute cross product of two edges is the triangle's area whatever its
                // winding.
                area += System.Math.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
            }
            // Six corners give four triangles, 12 indices, and their areas must add up to the
            // shape's 3.
            Assert.Equal((12, 3f), (tris.Length, area));
        }
    }

    /// <summary>
    /// Five trunks run from a centre node out of the bounds at -35, -20, 80, 90 and 165 degrees.
    /// The rows pin which ends become spawns for each cleaner version, close-spawner setting,
    /// desired count and minimum angle. With a 20 degree minimum, -35 and -20, only 15 apart, are
    /// not both kept, while a 10 degree minimum lets four through.
    /// </summary>
    [Theory]
    [InlineData(0, false, 3, 10, "-35 -20 165")]
    [InlineData(0, true, 3, 10, "-35 80 165")]
    [InlineData(1, false, 3, 10, "-20 80 165")]
    [InlineData(0, true, 4, 10, "-35 -20 80 165")]
    [InlineData(0, true, 4, 20, "-35 80 165")]
    public void SpawnersAreSpreadByAngle(int version, bool preventClose, int desired, float minAngle, string spawns)
    {
        MapAiPathGenerator gen = Scene();
        gen.m_vectorCleanerOptions = new VectorCleaner.Options { version = version };
        gen.preventCloseSpawners = preventClose;
        gen.desiredSpawnpoints = desired;
        gen.minAngleDefinite = minAngle;
        PoiVectors star = new PoiVectors();
        star.Nodes[999] = C(0, 0);
        foreach (int angle in new[] { -35, -20, 80, 90, 165 })
        {
            // Polar to map coordinates at radius 4, so angle 80 lands near (0.69, 3.94), outside
            // the 2.5 limit.
            star.Nodes[angle] = C(4 * (float)System.Math.Cos(angle * Mathf.Deg2Rad), 4 * (float)System.Math.Sin(angle * Mathf.Deg2Rad));
            Way(star, TRUNK, NONE, 999, angle);
        }
        gen.BuildWays(star, Bounds);
        Assert.Equal(spawns, Spawns(gen));
        // Enough means at least the desired count, so the row asking for 4 and getting 3 must
        // report false.
        Assert.Equal(spawns.Split(' ').Length >= desired, gen.WereEnoughSpawnPointsCreated());
    }

    [Fact]
    public void OrphansAreCutOffFromTheClosestToCentreNetworkOrElseTheLargest()
    {
        // This test and the next work on NavPointManager alone, without a generator.
        TestScene.Reset();
        NavPointManager m = NavPointManager.Instance();
        foreach (bool closest in new[] { false, true })
        {
            m.Clear();
            // Points p0, p1 and p2 form a three-point network, and p3 and p4 a two-point one.
            NavPoint[] p = Enumerable.Range(0, 5).Select(i => m.CreateNavPoint("p" + i)).ToArray();
            m.Connect(p[0], p[1], "big");
            m.Connect(p[1], p[2], "big");
            NavPointManager.Connection small = m.Connect(p[3], p[4], "small");
            // Marking the small network closest to centre makes it the one kept, so the larger one
            // becomes the orphan.
            if (closest)
                m.SetIsClosestToCentre(small);
            m.IdentifyOrphans();
            Assert.Equal(closest ? p.Take(3) : p.Skip(3), m.GetOrphanPoints());
            TestScene.Run(1);
            // Orphans are destroyed, so after one frame Unity's overloaded == reports the first
            // orphan as null.
            Assert.True(p[closest ? 0 : 3] == null);
        }
    }

    [Fact]
    public void CroppingEndsConnectionsAtTheBoxEdge()
    {
        TestScene.Reset();
        NavPointManager m = NavPointManager.Instance();
        m.Clear();
        NavPoint inside = m.CreateNavPoint("in"), outside = m.CreateNavPoint("out"), far = m.CreateNavPoint("far");
        // The box below spans x from -2 to 2, so outside at x 4 and far at x 6 are both beyond it.
        outside.transform.position = new Vector3(4, 0, 0);
        far.transform.position = new Vector3(6, 0, 0);
        m.Connect(inside, outside, "A1");
        m.Connect(outside, far, "A1");
        m.CropNetworkToBounds(new Bounds(Vector3.zero, new Vector3(4, 1, 4)));
        // Cropping destroys the outer points at once, with no frame run.
        Assert.True(outside == null && far == null);
        NavPoint edge = inside.connections.Single();
        // The cut connection now ends at a new point on the box face at x 2 and keeps its street
        // name A1.
        Assert.Equal((new Vector3(2, 0, 0), "A1"), (edge.transform.position, inside.GetStreetName(edge)));
        // With a 3 unit box, edges at ±1.5, only the new point at x 2 lies outside and is
        // returned; the point at the origin is not.
        Assert.Equal(new[] { edge }, m.CapPointsToPlayArea(new Bounds(Vector3.zero, Vector3.one * 3)));
    }
}
