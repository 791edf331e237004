using System.Globalization;
using System.Text.RegularExpressions;

public static class MathUtils
{
	// The first number in the text, whole. Its last point or comma is the decimal point when one or
	// two digits follow it; other separators are dropped: "$4.99" and "4,99 EUR" give 4.99,
	// "$1,299.99" and "1.299,99 EUR" give 1299.99, "¥12,000" gives 12000.
	public static float ExtractFloat(string text, float defaultValue)
	{
		Match match = Regex.Match(text ?? string.Empty, @"\d+([.,]\d+)*");
		if (!match.Success)
		{
			return defaultValue;
		}
		string number = Regex.Replace(match.Value, @"[.,](?!\d{1,2}$)", string.Empty);
		return float.Parse(number.Replace(',', '.'), CultureInfo.InvariantCulture);
	}
}
