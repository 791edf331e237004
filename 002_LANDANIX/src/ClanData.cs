/*
 * Holds a clan's id, name and badge; the binary record carries only the id.
 */
using System.IO;

public class ClanData
{
	public string m_clanId = string.Empty;
	public string m_name = string.Empty;
	public int m_badge;

	/// <summary>
	/// Not in a clan when the id is null or empty.
	/// </summary>
	public bool IsInClan() { return !string.IsNullOrEmpty(m_clanId); }
	public string GetClanId() { return m_clanId; }

	public void Read(BinaryReader br)
	{
		m_clanId = br.ReadString();
	}

	public void Write(BinaryWriter bw)
	{
		bw.Write(m_clanId);
	}

	// The clan's details come from what ClanDataController read from the replay.
	public void ReplayFixup()
	{
		// Throws KeyNotFoundException when that replay data has no entry for this id.
		ClanData clan = ClanDataController.Instance().m_clans[m_clanId];
		m_name = clan.m_name;
		m_badge = clan.m_badge;
	}
}
