/*
 * Bit masks for the Attacker and Defender layers, worked out once when the class loads.
 */
using UnityEngine;

public static class LayerManager
{
	public static int g_attackerMask = 1 << LayerMask.NameToLayer("Attacker");
	public static int g_defenderMask = 1 << LayerMask.NameToLayer("Defender");
}
