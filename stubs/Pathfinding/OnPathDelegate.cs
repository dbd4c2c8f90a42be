// Stand-in for the A* path-finding kit's OnPathDelegate: the callback that receives a found path.
namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);
}
