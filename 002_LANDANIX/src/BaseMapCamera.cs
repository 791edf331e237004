using UnityEngine;

public class BaseMapCamera : MonoBehaviour
{
	static BaseMapCamera g_instance = null;

	// 0 when zoomed fully in, 1 when fully out.
	public float m_zoom;

	void Awake()
	{
		g_instance = this;
	}

	public static BaseMapCamera Instance()
	{
		return g_instance;
	}
}
