using System;

public class MapPOI
{
	public enum eType
	{
		AIRPORT,
		HARBOUR,
		FACTORY
	}

	public eType m_type;

	public static string GetPrefabName(eType type) { throw new NotImplementedException(); }
	public string GetPrefabName() { throw new NotImplementedException(); }
}
