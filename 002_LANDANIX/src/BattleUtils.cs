using System;
using UnityEngine;

public static class BattleUtils
{
	// The hit object takes the full damage; the others in the splash radius take less the farther they are.
	public static void ExplosiveDamage(GameObject hitObject, Vector3 targetPos, AmmoDefinition ammo, LayerMask targetMask, float damageMultiplier, Func<BattleTarget, bool> canDamageTargetFunc, TeamObject owner, int teamIndex)
	{
		float damage = ammo.m_damage * damageMultiplier;
		GameObject attacker = owner != null ? owner.gameObject : null;
		if (hitObject != null)
		{
			Damage(hitObject, damage, canDamageTargetFunc, attacker, teamIndex);
		}
		if (ammo.m_splashRadius <= 0f)
		{
			return;
		}
		foreach (Collider collider in Physics.OverlapSphere(targetPos, ammo.m_splashRadius, targetMask))
		{
			if (collider.gameObject != hitObject)
			{
				float falloff = 1 - Vector3.Distance(collider.transform.position, targetPos) / ammo.m_splashRadius;
				Damage(collider.gameObject, damage * Mathf.Clamp01(falloff), canDamageTargetFunc, attacker, teamIndex);
			}
		}
	}

	static void Damage(GameObject target, float damage, Func<BattleTarget, bool> canDamageTargetFunc, GameObject attacker, int teamIndex)
	{
		Health health = target.GetComponent<Health>();
		if (health != null && (canDamageTargetFunc == null || canDamageTargetFunc(target.GetComponent<BattleTarget>())))
		{
			health.Damage(damage, attacker, teamIndex);
		}
	}

	// A target in the air explodes at its own height, a target on the ground at the given point.
	public static void SpawnExplosion(BattleTarget target, Vector3 targetPos, string explosionPrefabName, float minHeightForInAirExplosion)
	{
		GameObject prefab = (GameObject)Resources.Load("Explosions/" + (string.IsNullOrEmpty(explosionPrefabName) ? "Default" : explosionPrefabName));
		GameObject explosion = UnityEngine.Object.Instantiate(prefab);
		if (target != null && target.transform.position.y > minHeightForInAirExplosion)
		{
			targetPos.y = target.transform.position.y;
		}
		explosion.transform.position = targetPos;
	}
}
