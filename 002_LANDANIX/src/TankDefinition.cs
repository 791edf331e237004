public class TankDefinition
{
	public class UiStats
	{
		public float damage;
		public float range;
		public float speed;
		public float health;
		public float fireRate;
	}

	public string ID = string.Empty;
	public string m_niceName = string.Empty;
	public eTankType m_type;
	public int m_level = 1;
	public UiStats m_uiStats = new UiStats();
}
