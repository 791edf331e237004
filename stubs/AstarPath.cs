// Stand-in for the A* Pathfinding Project's AstarPath component. Nothing in the project reads its
// graph, so Scan only logs and counts the scans.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public float maxNearestNodeDistance = 100f;
    public int m_scanCount;

    void Awake() => active = this;

    public void Scan()
    {
        m_scanCount++;
        Debug.Log("AstarPath scan " + m_scanCount);
    }
}
