/*
 * Hit points that Damage lowers; reaching zero clamps them and sends OnDestroyInBattle to the
 * object's components.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
	public float m_health = 100f;

	public void Damage(float amount, GameObject attacker, int teamIndex)
	{
		// A dead object ignores damage, so the message goes out once per death.
		if (m_health <= 0f)
		{
			return;
		}
		m_health -= amount;
		if (m_health <= 0f)
		{
			m_health = 0f;
			gameObject.SendMessage("OnDestroyInBattle", SendMessageOptions.DontRequireReceiver);
		}
	}
}
