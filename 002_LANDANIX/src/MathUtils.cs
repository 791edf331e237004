using System.Globalization;
using System.Text.RegularExpressions;

public static class MathUtils
{
	// The first number in the text, with a point or a comma before its decimals: "$4.99" and
	// "4,99 EUR" both give 4.99.
	public static float ExtractFloat(string text, float defaultValue)
	{
		Match match = Regex.Match(text ?? string.Empty, @"\d+([.,]\d+)?");
		if (!match.Success)
		{
			return defaultValue;
		}
		return float.Parse(match.Value.Replace(',', '.'), CultureInfo.InvariantCulture);
	}
}
