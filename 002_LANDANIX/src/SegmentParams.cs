public class SegmentParams
{
	static SegmentParams g_instance = null;

	public string m_segmentID = string.Empty;
	public IAPParams m_iapParams = new IAPParams();

	// Null until the segment data has been set.
	public static SegmentParams Instance()
	{
		return g_instance;
	}

	public static void SetSegmentData(SegmentParams segmentParams)
	{
		g_instance = segmentParams;
	}

	public string GetSegmentID()
	{
		return m_segmentID;
	}
}
