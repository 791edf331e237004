/*
 * Lazily created shared timer for a battle, counted in Unity's game time from the last StartBattle
 * call.
 */
using UnityEngine;

public class BattleController
{
	static BattleController g_instance = null;

	float m_startTime;

	public static BattleController Instance()
	{
		if (g_instance == null)
		{
			g_instance = new BattleController();
		}
		return g_instance;
	}

	public void StartBattle()
	{
		m_startTime = Time.time;
	}

	/// <summary>
	/// Before any StartBattle, this counts from game time 0.
	/// </summary>
	public float GetTimeElapsed()
	{
		return Time.time - m_startTime;
	}
}
