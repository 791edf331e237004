/*
 * Editor-placed turret marker storing its type, defaulting to Tank, and level.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProxyTurret : TrackedObject<ProxyTurret>
{
  public enum Type
  {
    Tank,
    Artillery,
    Scout,
  }
  public Type m_type = Type.Tank;

  public int m_level;
}
