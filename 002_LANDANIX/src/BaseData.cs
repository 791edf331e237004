/*
 * Holds a base's player id, level, clan data and skin, and reads or writes the id and level as a
 * binary record.
 */
using System.IO;

public class BaseData
{
	public string m_playerID = string.Empty;
	public int m_baseLevel = 1;
	public ClanData m_clanData = new ClanData();
	public int m_skin;

	public string GetPlayerID() { return m_playerID; }
	public int GetBaseLevel() { return m_baseLevel; }
	public ClanData GetClanData() { return m_clanData; }
	public int GetSkin() { return m_skin; }
	public void SetSkin(int skin) { m_skin = skin; }

	/// <summary>
	/// Reads in the same order Write writes; the clan data and skin are not part of the record.
	/// </summary>
	public void Read(BinaryReader br, int version)
	{
		m_playerID = br.ReadString();
		m_baseLevel = br.ReadInt32();
	}

	public void Write(BinaryWriter bw)
	{
		bw.Write(m_playerID);
		bw.Write(m_baseLevel);
	}
}
