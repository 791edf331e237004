using System;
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

	public void Read(BinaryReader br, int version) { throw new NotImplementedException(); }
	public void Write(BinaryWriter bw) { throw new NotImplementedException(); }
}
