using System;
using UnityEngine;

public static class BattleUtils
{
	public static void ExplosiveDamage(GameObject hitObject, Vector3 targetPos, AmmoDefinition ammo, LayerMask targetMask, float damageMultiplier, Func<BattleTarget, bool> canDamageTargetFunc, TeamObject owner, int teamIndex) { throw new NotImplementedException(); }
	public static void SpawnExplosion(BattleTarget target, Vector3 targetPos, string explosionPrefabName, float minHeightForInAirExplosion) { throw new NotImplementedException(); }
}
