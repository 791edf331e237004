using System;

public static class ServerTime
{
	// Seconds to add to this machine's clock to get the server's.
	public static long m_offset;

	public static long GetCurrentTimeInSeconds()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + m_offset;
	}
}
