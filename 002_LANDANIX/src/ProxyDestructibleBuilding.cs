/*
 * Editor-placed marker holding which reward kind a destructible building gives.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProxyDestructibleBuilding : TrackedObject<ProxyDestructibleBuilding>
{
  public enum Reward
  {
    Metal,
    Oil,
    Medals,
    ClanPoints,
    CommanderPoints,
  }
  public Reward m_reward;
}
