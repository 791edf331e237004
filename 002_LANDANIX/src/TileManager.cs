/*
 * Exposes the last TileManager to run Awake through a static accessor, which is null before that.
 */
using UnityEngine;

public class TileManager : MonoBehaviour
{
	static TileManager g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static TileManager Instance()
	{
		return g_instance;
	}
}
