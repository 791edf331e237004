/*
 * Scene component that makes itself the shared instance on Awake and turns input into screen
 * actions.
 */
using UnityEngine;

public class FEScreenManagerInput : MonoBehaviour
{
	static FEScreenManagerInput g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static FEScreenManagerInput Instance()
	{
		// Null until some instance has run Awake.
		return g_instance;
	}

	public Vector3 GetActionPosition()
	{
		// The first touch wins over the mouse; its position is widened to a Vector3 with z 0.
		return Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
	}

	// Escape is the Android back key.
	void Update()
	{
		FEScreen screen = FEScreenManager.Instance().GetCurrentScreen();
		if (Input.GetKeyDown(KeyCode.Escape) && screen != null)
		{
			screen.SendMessageToScreen("OnBackButton");
		}
	}
}
