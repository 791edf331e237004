/// <summary>
/// Formats seconds as M:SS, or as H:MM:SS from one hour up, and shows a negative value as 0:00. For
/// example, 3725 gives 1:02:05.
/// </summary>
public static class TimeString
{
	public static string FormatSecondsAsTime(int seconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		int hours = seconds / 3600;
		if (hours > 0)
		{
			return string.Format("{0}:{1:00}:{2:00}", hours, seconds / 60 % 60, seconds % 60);
		}
		return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}
}
