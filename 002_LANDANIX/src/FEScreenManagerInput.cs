using System;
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
		return g_instance;
	}

	public Vector3 GetActionPosition() { throw new NotImplementedException(); }
}
