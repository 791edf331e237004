public class BuildingDefinition
{
	public class Cost
	{
		public int m_metal;
		public int m_oil;
	}

	public string m_id = string.Empty;
	public eBuildingType m_type;
	public eResourceType m_resourceType;
	public Cost m_cost = new Cost();
	public string m_upgradeID = string.Empty;
	// The most buildings of this kind at each base level, from level 1.
	public int[] m_maxAtBaseLevel = new int[0];
	// Mines only.
	public float m_secondsToDetonate;
	public float m_explosionRadius;
	public float m_damage;

	public eResourceType GetResourceType() { return m_resourceType; }
}
