/*
 * Component that hands out the battle target set in its m_target field.
 */
using UnityEngine;

public class BattleTargetChoice : MonoBehaviour
{
	public BattleTarget m_target;

	public BattleTarget GetTarget()
	{
		return m_target;
	}
}
