/*
 * Lazily created shared table of clans by id, written to replay data and read back as id, name and
 * badge.
 */
using System.Collections.Generic;
using System.IO;

public class ClanDataController
{
	static ClanDataController g_instance = null;

	public Dictionary<string, ClanData> m_clans = new Dictionary<string, ClanData>();

	public static ClanDataController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new ClanDataController();
		}
		return g_instance;
	}

	public void WriteReplayClanData(BinaryWriter bw, string clanId)
	{
		// Throws KeyNotFoundException when clanId has no entry.
		ClanData clan = m_clans[clanId];
		bw.Write(clanId);
		bw.Write(clan.m_name);
		bw.Write(clan.m_badge);
	}

	public void ReadReplayClanData(BinaryReader br)
	{
		ClanData clan = new ClanData();
		clan.m_clanId = br.ReadString();
		clan.m_name = br.ReadString();
		clan.m_badge = br.ReadInt32();
		// A later record with the same id replaces the earlier one.
		m_clans[clan.m_clanId] = clan;
	}
}
