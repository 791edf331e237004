/*
 * Editor-placed roadblock marker that stores only its level as data.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProxyRoadblock : TrackedObject<ProxyRoadblock>
{
  public int m_level;
}
