/*
 * Lazily created shared replay state: a mode, one ParamSerialiser, and the stream that new events
 * are added to.
 */
using System.Collections.Generic;

public class ReplayManager
{
	public enum eMode
	{
		NONE,
		RECORD,
		PLAYBACK
	}

	static ReplayManager g_instance = null;

	public eMode Mode { get; set; }
	public ParamSerialiser ParamSerialiser { get; private set; }
	public RecordStream m_recordStream = new RecordStream();

	public ReplayManager()
	{
		ParamSerialiser = new ParamSerialiser();
	}

	public static ReplayManager Instance()
	{
		if (g_instance == null)
		{
			g_instance = new ReplayManager();
		}
		return g_instance;
	}

	public void RecordEvent(float time, ReplayableObject target, string message, List<object> parameters)
	{
		// Records whatever the Mode is; a null target is stored with id -1.
		m_recordStream.AddEvent(time, target == null ? -1 : target.m_replayID, message, parameters);
	}
}
