/*
 * Deactivates its object whenever it is enabled while GameTweaks has Google Play services off.
 */
using UnityEngine;

public class GooglePlayOnlyWidget : MonoBehaviour
{
	void OnEnable()
	{
		if (!GameTweaks.Instance().GooglePlayServicesEnabled())
		{
			gameObject.SetActive(false);
		}
	}
}
