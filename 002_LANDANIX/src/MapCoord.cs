/// <summary>
/// A latitude and longitude pair, held as doubles.
/// </summary>
public class MapCoord
{
	public double Latitude;
	public double Longitude;

	public MapCoord(double latitude, double longitude)
	{
		Latitude = latitude;
		Longitude = longitude;
	}
}
