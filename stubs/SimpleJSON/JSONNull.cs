// Stand-in for the SimpleJSON library: the node read for a missing key or index, and for a JSON null.
namespace SimpleJSON
{
    internal sealed class JSONNull : JSONNode
    {
        public static readonly JSONNull Instance = new JSONNull();

        public override string ToString()
        {
            return "null";
        }
    }
}
