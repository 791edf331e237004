/// <summary>
/// Point of interest kind, together with its prefab name.
/// </summary>
public class MapPOI
{
	public enum eType
	{
		AIRPORT,
		HARBOUR,
		FACTORY
	}

	/// <summary>
	/// Indexed by the enum value, so this table must keep the enum's order.
	/// </summary>
	static readonly string[] g_prefabNames = { "Airport", "Harbour", "Factory" };

	public eType m_type;

	public static string GetPrefabName(eType type) { return g_prefabNames[(int)type]; }
	public string GetPrefabName() { return GetPrefabName(m_type); }
}
