/// <summary>
/// Static build values for the client version, the game version and the server type.
/// </summary>
public static class BuildSettings
{
	public static int ClientVersion = 1;
	public static string GameVersion = "1.0";
	public static string m_serverType = "LIVE";

	public static string GetServerType()
	{
		return m_serverType;
	}
}
