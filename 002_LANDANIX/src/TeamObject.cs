/*
 * Stores a team index and announces a change with an OnSetTeam message to the GameObject's
 * components. It also gives the layer mask of the opposing side.
 */
using UnityEngine;

public class TeamObject : MonoBehaviour
{
	public int m_teamIndex;

	public void SetTeam(int teamIndex)
	{
		m_teamIndex = teamIndex;
		gameObject.SendMessage("OnSetTeam", this, SendMessageOptions.DontRequireReceiver);
	}

	public bool IsSameTeam(TeamObject other)
	{
		return other != null && other.m_teamIndex == m_teamIndex;
	}

	// Team 0 attacks, the others defend.
	public static LayerMask GetEnemyLayerMask(int teamIndex)
	{
		return teamIndex == 0 ? LayerManager.g_defenderMask : LayerManager.g_attackerMask;
	}
}
