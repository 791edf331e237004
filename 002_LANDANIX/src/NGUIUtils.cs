/// <summary>
/// Picks the English ordinal suffix for a number.
/// </summary>
public static class NGUIUtils
{
	public static string GetSuffixForNumber(int number)
	{
		// 111 gives th, 22 gives nd and 3 gives rd.
		if (number % 100 >= 11 && number % 100 <= 13)
		{
			return "th";
		}
		switch (number % 10)
		{
		case 1: return "st";
		case 2: return "nd";
		case 3: return "rd";
		}
		return "th";
	}
}
