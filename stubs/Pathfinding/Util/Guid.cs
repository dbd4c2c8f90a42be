// Stand-in for the A* path-finding kit's Guid helper: new unique ids.
namespace Pathfinding.Util
{
    public static class Guid
    {
        public static System.Guid NewGuid()
        {
            return System.Guid.NewGuid();
        }
    }
}
