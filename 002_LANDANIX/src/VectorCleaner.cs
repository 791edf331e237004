using System;

public static class VectorCleaner
{
	[Serializable]
	public class Options
	{
		public int version;

		public static Options create_v0 { get { return new Options { version = 0 }; } }
	}

	public static void CleanWays(PoiVectors vectors, MapBounds bounds, Options options) { throw new NotImplementedException(); }
}
