/*
 * Declares CoreConstants, an empty class in Cytera.Core with no members.
 */
#region using statements

#endregion

namespace Cytera.Core
{
    public class CoreConstants
    {
    }
}
