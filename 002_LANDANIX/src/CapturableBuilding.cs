/*
 * Component that defines the CaptureReward kinds: health, damage, accuracy, fire rate and speed.
 */
using UnityEngine;

public class CapturableBuilding : MonoBehaviour
{
	public enum CaptureReward
	{
		Health,
		Damage,
		Accuracy,
		FireRate,
		Speed
	}
}
