/*
 * Logs an error, with a context object, when a test condition fails; execution then carries on.
 */
using UnityEngine;

public static class Assert
{
	public static void Test(bool condition, string message, Object context)
	{
		if (!condition)
		{
			Debug.LogError("Assert failed: " + message, context);
		}
	}
}
