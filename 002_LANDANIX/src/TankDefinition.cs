/*
 * Holds one tank type's ID, display name, type, level and UI stats; Read and Write save only the
 * ID, the type and the level, so the name and stats are never stored.
 */
using System.IO;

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

	/// <summary>
	/// The fields must be read in the order Write puts them: string, then type as Int32, then
	/// level.
	/// </summary>
	public void Read(BinaryReader br)
	{
		ID = br.ReadString();
		m_type = (eTankType)br.ReadInt32();
		m_level = br.ReadInt32();
	}

	public void Write(BinaryWriter bw)
	{
		bw.Write(ID);
		bw.Write((int)m_type);
		bw.Write(m_level);
	}
}
