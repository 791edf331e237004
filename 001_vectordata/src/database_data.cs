/*
 * Defines the protobuf-net message types for a binary vector data file. A Data root holds one
 * Header plus lists of NodeData and WayData, and each WayData carries a list of integer node ids
 * and a list of TagData. The Header records a lat/lon bounding box and an id and length under the
 * "biggest network" names. Members marked IsRequired are always written, while optional members
 * that equal their DefaultValue are left out. Each class keeps an extension object, so
 * unrecognised fields survive a read and a rewrite.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace vector_data {
[ProtoContract(Name = @"Header")]
[Serializable]
public class Header : IExtensible
{
  private int _CLEANED_DATA_SAVE_BINARY_MAGIC;
  /// <summary>
  /// ZigZag varint encoding keeps small negative values short: -1 encodes as 1 and 1 as 2.
  /// IsRequired makes the serializer write the field even when it is zero.
  /// </summary>
  [ProtoMember(1, IsRequired = true, Name=@"CLEANED_DATA_SAVE_BINARY_MAGIC", DataFormat = DataFormat.ZigZag)]
  public int CLEANED_DATA_SAVE_BINARY_MAGIC
  {
    get { return _CLEANED_DATA_SAVE_BINARY_MAGIC; }
    set { _CLEANED_DATA_SAVE_BINARY_MAGIC = value; }
  }
  private double _minlat;
  /// <summary>
  /// The four min/max fields together give the bounding box of the stored data.
  /// </summary>
  [ProtoMember(2, IsRequired = true, Name=@"minlat", DataFormat = DataFormat.TwosComplement)]
  public double minlat
  {
    get { return _minlat; }
    set { _minlat = value; }
  }
  private double _minlon;
  [ProtoMember(3, IsRequired = true, Name=@"minlon", DataFormat = DataFormat.TwosComplement)]
  public double minlon
  {
    get { return _minlon; }
    set { _minlon = value; }
  }
  private double _maxlat;
  [ProtoMember(4, IsRequired = true, Name=@"maxlat", DataFormat = DataFormat.TwosComplement)]
  public double maxlat
  {
    get { return _maxlat; }
    set { _maxlat = value; }
  }
  private double _maxlon;
  [ProtoMember(5, IsRequired = true, Name=@"maxlon", DataFormat = DataFormat.TwosComplement)]
  public double maxlon
  {
    get { return _maxlon; }
    set { _maxlon = value; }
  }
  private int _biggest_network_id;
  [ProtoMember(6, IsRequired = true, Name=@"biggest_network_id", DataFormat = DataFormat.ZigZag)]
  public int biggest_network_id
  {
    get { return _biggest_network_id; }
    set { _biggest_network_id = value; }
  }
  private float _biggest_network_length;
  /// <summary>
  /// FixedSize writes the float as exactly four bytes, whatever its value.
  /// </summary>
  [ProtoMember(7, IsRequired = true, Name=@"biggest_network_length", DataFormat = DataFormat.FixedSize)]
  public float biggest_network_length
  {
    get { return _biggest_network_length; }
    set { _biggest_network_length = value; }
  }
  /// <summary>
  /// Holds fields from the stream that no member of this class claims, so they are kept when the
  /// object is serialized again.
  /// </summary>
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[ProtoContract(Name = @"NodeData")]
[Serializable]
public class NodeData : IExtensible
{
  private int _m_NetworkID;
  /// <summary>
  /// The node's network id is ZigZag-encoded like the header's ints, so negative ids stay compact.
  /// </summary>
  [ProtoMember(1, IsRequired = true, Name=@"m_NetworkID", DataFormat = DataFormat.ZigZag)]
  public int m_NetworkID
  {
    get { return _m_NetworkID; }
    set { _m_NetworkID = value; }
  }
  private int _node_id;
  [ProtoMember(2, IsRequired = true, Name=@"node_id", DataFormat = DataFormat.ZigZag)]
  public int node_id
  {
    get { return _node_id; }
    set { _node_id = value; }
  }
  private double _loc_lat;
  [ProtoMember(3, IsRequired = true, Name=@"loc_lat", DataFormat = DataFormat.TwosComplement)]
  public double loc_lat
  {
    get { return _loc_lat; }
    set { _loc_lat = value; }
  }
  private double _loc_lon;
  [ProtoMember(4, IsRequired = true, Name=@"loc_lon", DataFormat = DataFormat.TwosComplement)]
  public double loc_lon
  {
    get { return _loc_lon; }
    set { _loc_lon = value; }
  }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[ProtoContract(Name = @"TagData")]
[Serializable]
public class TagData : IExtensible
{
  private uint _fnv_k;
  [ProtoMember(1, IsRequired = true, Name=@"fnv_k", DataFormat = DataFormat.TwosComplement)]
  public uint fnv_k
  {
    get { return _fnv_k; }
    set { _fnv_k = value; }
  }
  /// <summary>
  /// Starts at "" to match its DefaultValue. An empty name is not written, and when the field is
  /// absent on read the member keeps this initializer, so both must agree or a round trip would
  /// change the value.
  /// </summary>
  private string _name = "";
  [ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string name
  {
    get { return _name; }
    set { _name = value; }
  }
  private uint _layer;
  /// <summary>
  /// Zero is the default, so a layer of 0 is left out of the stream and reads back as 0.
  /// </summary>
  [global::System.ComponentModel.DefaultValue(default(uint))]
  [ProtoMember(3, IsRequired = false, Name=@"layer", DataFormat = DataFormat.TwosComplement)]
  public uint layer
  {
    get { return _layer; }
    set { _layer = value; }
  }
  private uint _thing;
  [ProtoMember(4, IsRequired = false, Name=@"thing", DataFormat = DataFormat.TwosComplement)]
  [global::System.ComponentModel.DefaultValue(default(uint))]
  public uint thing
  {
    get { return _thing; }
    set { _thing = value; }
  }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[ProtoContract(Name = @"WayData")]
[Serializable]
public class WayData : IExtensible
{
  private int _way_id;
  [ProtoMember(1, IsRequired = true, Name=@"way_id", DataFormat = DataFormat.ZigZag)]
  public int way_id
  {
    get { return _way_id; }
    set { _way_id = value; }
  }
  /// <summary>
  /// Starts true to match DefaultValue(true). A valid way is written without this field, and on
  /// reading it back the missing field leaves the initializer's true in place. A false value is
  /// always written.
  /// </summary>
  private bool _validity = true;
  [global::System.ComponentModel.DefaultValue(true)]
  [ProtoMember(2, IsRequired = false, Name=@"validity", DataFormat = DataFormat.Default)]
  public bool validity
  {
    get { return _validity; }
    set { _validity = value; }
  }
  /// <summary>
  /// The list has only a getter, so the deserializer adds decoded ids into this existing list. No
  /// IsPacked is set, so each id is written with its own field tag.
  /// </summary>
  private readonly List<int> _interconnected_node_ids = new List<int>();
  [ProtoMember(3, Name=@"interconnected_node_ids", DataFormat = DataFormat.ZigZag)]
  public List<int> interconnected_node_ids
  {
    get { return _interconnected_node_ids; }
  }

  /// <summary>
  /// Each tag is written as a nested TagData message, in list order.
  /// </summary>
  private readonly List<TagData> _tags = new List<TagData>();
  [ProtoMember(4, Name=@"tags", DataFormat = DataFormat.Default)]
  public List<TagData> tags
  {
    get { return _tags; }
  }

  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[ProtoContract(Name = @"Data")]
[Serializable]
public class Data : IExtensible
{
  /// <summary>
  /// Required, so a serialized Data always carries a header field.
  /// </summary>
  private Header _header;
  [ProtoMember(1, IsRequired = true, Name=@"header", DataFormat = DataFormat.Default)]
  public Header header
  {
    get { return _header; }
    set { _header = value; }
  }
  /// <summary>
  /// Nodes and ways are kept in the order they were read or added; nothing here sorts them or
  /// removes duplicates.
  /// </summary>
  private readonly List<NodeData> _node_data = new List<NodeData>();
  [ProtoMember(2, Name=@"node_data", DataFormat = DataFormat.Default)]
  public List<NodeData> node_data
  {
    get { return _node_data; }
  }

  private readonly List<WayData> _way_data = new List<WayData>();
  [ProtoMember(3, Name=@"way_data", DataFormat = DataFormat.Default)]
  public List<WayData> way_data
  {
    get { return _way_data; }
  }

  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

}
}
