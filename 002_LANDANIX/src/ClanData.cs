using System;
using System.IO;

public class ClanData
{
	public string m_clanId = string.Empty;

	public bool IsInClan() { return !string.IsNullOrEmpty(m_clanId); }
	public string GetClanId() { return m_clanId; }

	public void Read(BinaryReader br) { throw new NotImplementedException(); }
	public void Write(BinaryWriter bw) { throw new NotImplementedException(); }
	public void ReplayFixup() { throw new NotImplementedException(); }
}
