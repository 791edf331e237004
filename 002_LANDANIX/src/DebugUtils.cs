/*
 * Writes a message to the Unity console as a plain log entry.
 */
using UnityEngine;

public static class DebugUtils
{
	public static void LogDan(string message)
	{
		Debug.Log(message);
	}
}
