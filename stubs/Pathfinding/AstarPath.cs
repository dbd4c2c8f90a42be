// Stand-in for the A* path-finding kit's AstarPath: the scene's path finder with its graphs. Paths are straight lines, so there is nothing to scan.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public AstarData astarData;
    public RecastGraph[] graphs = new RecastGraph[] { new RecastGraph() };

    void Awake()
    {
        active = this;
        astarData = new AstarData();
    }

    /// <summary>
    /// Rebuilds the graphs from the scene; the straight-line paths do not depend on them.
    /// </summary>
    public void Scan()
    {
        Debug.Log("[AstarPath] Scan: paths are straight lines");
    }
}
