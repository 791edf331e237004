using System;
using System.IO;

public class ClanDataController
{
	static ClanDataController g_instance = null;

	public static ClanDataController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new ClanDataController();
		}
		return g_instance;
	}

	public void WriteReplayClanData(BinaryWriter bw, string clanId) { throw new NotImplementedException(); }
	public void ReadReplayClanData(BinaryReader br) { throw new NotImplementedException(); }
}
