/// <summary>
/// Kinds of building, from the HQ to the two lab types.
/// </summary>
public enum eBuildingType
{
	HQ,
	RESOURCE,
	MINE,
	ROADBLOCK,
	POWERUP_LAB,
	RESEARCH_LAB
}
