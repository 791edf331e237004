using UnityEngine;

public class BaseMapCamera : MonoBehaviour
{
	static BaseMapCamera g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static BaseMapCamera Instance()
	{
		return g_instance;
	}
}
