/*
 * Spawn point marker storing a team index and drawing an X-shaped scene gizmo coloured by team.
 */
using UnityEngine;

public class ProxySpawnPoint : TrackedObject<ProxySpawnPoint>
{
  public int m_teamIndex = 0;

  void OnDrawGizmos()
  {
    // Team indices other than -1 to 2 leave the gizmo colour unchanged.
    switch (m_teamIndex)
    {
    case -1:
      Gizmos.color = new Color(0.75f, 0.75f, 0.75f);
      break;
    case 0:
      Gizmos.color = Color.blue;
      break;
    case 1:
      Gizmos.color = Color.red;
      break;
    case 2:
      Gizmos.color = Color.yellow;
      break;
    }

    Vector3 innerSize = new Vector3(50, 5, 5);

    // Two 50-long bars turned 45 and 135 degrees about Y cross at right angles.
    Gizmos.matrix = Matrix4x4.TRS(transform.position, Quaternion.Euler(0, 45, 0), Vector3.one);
    Gizmos.DrawCube(Vector3.zero, innerSize);

    Gizmos.matrix = Matrix4x4.TRS(transform.position, Quaternion.Euler(0, 135, 0), Vector3.one);
    Gizmos.DrawCube(Vector3.zero, innerSize);
  }
}
