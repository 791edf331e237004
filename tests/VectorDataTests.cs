/*
 * Serializes a map Data object with protobuf-net's Serializer into memory, reads it back, and
 * checks that header, node, way and tag values survive. The stream is rewound to position 0 before
 * reading, because otherwise deserialization would start at its end.
 */
using System.IO;
using ProtoBuf;
using vector_data;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class VectorDataTests
{
    [Fact]
    public void MapFileRoundTripsHeaderNodesWaysAndTags()
    {
        Data data = new Data { header = new Header { CLEANED_DATA_SAVE_BINARY_MAGIC = -7, minlat = 51.5, minlon = -0.2, maxlat = 51.6, maxlon = -0.1, biggest_network_id = 3, biggest_network_length = 12.5f } };
        data.node_data.Add(new NodeData { m_NetworkID = 3, node_id = -1, loc_lat = 51.55, loc_lon = -0.15 });
        data.node_data.Add(new NodeData { m_NetworkID = 3, node_id = 2, loc_lat = 51.56, loc_lon = -0.14 });
        WayData road = new WayData { way_id = 10 };
        road.interconnected_node_ids.AddRange(new[] { -1, 2 });
        // 4000000000 is above the Int32 maximum, so it checks that the unsigned fnv_k keeps its
        // value.
        road.tags.Add(new TagData { fnv_k = 4000000000u, name = "High Street", layer = 2 });
        // The second tag has no name and reads back as an empty string, not null.
        road.tags.Add(new TagData { fnv_k = 1 });
        data.way_data.Add(road);
        // The second way sets validity to false and has no ids or tags, so it checks that false
        // survives and that empty lists read back empty.
        data.way_data.Add(new WayData { way_id = 11, validity = false });

        MemoryStream stream = new MemoryStream();
        Serializer.Serialize(stream, data);
        stream.Position = 0;
        Data read = Serializer.Deserialize<Data>(stream);

        Assert.Equal(-7, read.header.CLEANED_DATA_SAVE_BINARY_MAGIC);
        Assert.Equal(51.6, read.header.maxlat);
        Assert.Equal(12.5f, read.header.biggest_network_length);
        Assert.Equal(new[] { -1, 2 }, read.node_data.ConvertAll(n => n.node_id));
        Assert.Equal(-0.14, read.node_data[1].loc_lon);
        // The first way never sets validity, yet it reads back true.
        Assert.True(read.way_data[0].validity);
        Assert.Equal(new[] { -1, 2 }, read.way_data[0].interconnected_node_ids);
        Assert.Equal("High Street", read.way_data[0].tags[0].name);
        Assert.Equal(4000000000u, read.way_data[0].tags[0].fnv_k);
        Assert.Equal(2u, read.way_data[0].tags[0].layer);
        Assert.Equal("", read.way_data[0].tags[1].name);
        Assert.False(read.way_data[1].validity);
        Assert.Empty(read.way_data[1].interconnected_node_ids);
        Assert.Empty(read.way_data[1].tags);
    }
}
