using UnityEngine;

/// <summary>
/// Level-editor placeholder for a capture point; it also runs in edit mode.
/// </summary>
[ExecuteInEditMode]
public class ProxyCapturePoint : TrackedObject<ProxyCapturePoint>
{
  private const float DEGREES_PER_ARC_POINT = 20f;

  /// <summary>
  /// m_reward uses CapturableBuilding.CaptureReward, not this enum.
  /// </summary>
  public enum Reward
  {
    Victory,
    Armour,
    Damage,
    Speed,
    Range,
  }

  public CapturableBuilding.CaptureReward m_reward;
  public float m_captureRadius = 100.0f;
  public string m_name = "Place";
  public int m_captureTime = 10;//time in seconds it takes to capture it
  public float m_powerupDelta = 0.1f; //% of value (health, damage, accuracy, firerate, speed) that the points represent
  public int m_commanderPoints = 100;
  public bool m_overrideModel = false;
  public Texture m_placeIcon;

  // The ProxySpawnPoint that is responsible for this capture point. This is required in order to remove from arc logic map.
  public ProxySpawnPoint m_spawnPoint;
}
