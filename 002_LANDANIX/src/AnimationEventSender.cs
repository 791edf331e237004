/*
 * Passes animation events up to a chosen root object, but never to this object itself, since that
 * would call this method again without end.
 */
using UnityEngine;

public class AnimationEventSender : MonoBehaviour
{
	public GameObject m_root;

	void OnAnimationEvent(string eventID)
	{
		if (m_root != null && m_root != gameObject)
		{
			m_root.SendMessage("OnAnimationEvent", eventID, SendMessageOptions.DontRequireReceiver);
		}
	}
}
