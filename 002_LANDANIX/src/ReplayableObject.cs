using System.Collections.Generic;
using UnityEngine;

// Registered while it exists, so replay events can find it by its replay id.
public class ReplayableObject : MonoBehaviour
{
	public static List<ReplayableObject> g_objects = new List<ReplayableObject>();

	public int m_replayID;

	void Awake()
	{
		g_objects.Add(this);
	}

	void OnDestroy()
	{
		g_objects.Remove(this);
	}
}
