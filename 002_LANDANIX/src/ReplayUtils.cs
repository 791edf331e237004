/// <summary>
/// Finds the first registered replayable object with the given id, or null.
/// </summary>
public static class ReplayUtils
{
	public static ReplayableObject GetReplayableObject(int id)
	{
		return ReplayableObject.g_objects.Find(replayable => replayable.m_replayID == id);
	}
}
