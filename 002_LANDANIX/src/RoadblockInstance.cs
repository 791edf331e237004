/// <summary>
/// A BuildingInstance subclass that adds no members of its own.
/// </summary>
public class RoadblockInstance : BuildingInstance
{
}
