/*
 * Static shortcut that forwards a JSON string to JSONNode.Parse.
 */
using JsonFx.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
