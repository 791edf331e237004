/// <summary>
/// A lazily created single instance holding tutorial flags. It starts finished, not in a lesson and
/// with path dragging on, and only reports these flags.
/// </summary>
public class TutorialController
{
	static TutorialController g_instance = null;

	public bool m_finished = true;
	public bool m_inLesson;
	public bool m_pathDraggingEnabled = true;

	public static TutorialController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new TutorialController();
		}
		return g_instance;
	}

	public bool IsFinished() { return m_finished; }
	public bool IsInLesson() { return m_inLesson; }
	public bool IsPathDraggingEnabled() { return m_pathDraggingEnabled; }
}
