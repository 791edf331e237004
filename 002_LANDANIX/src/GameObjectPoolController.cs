using System.Collections.Generic;
using UnityEngine;

public class GameObjectPoolController
{
	static GameObjectPoolController g_instance = null;

	public List<GameObject> m_pool = new List<GameObject>();

	public static GameObjectPoolController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new GameObjectPoolController();
		}
		return g_instance;
	}

	// Pooled objects are kept inactive for reuse instead of being destroyed.
	public void Destroy(GameObject go)
	{
		go.SetActive(false);
		if (!m_pool.Contains(go))
		{
			m_pool.Add(go);
		}
	}
}
