using System.Collections.Generic;
using Cytera.Valrevex.Common;

/// <summary>
/// Content that is shown or offered only while all its condition units match.
/// </summary>
public class BaseConditionalPrototype
{
    public List<ConditionUnitPrototype> conditionUnits = new List<ConditionUnitPrototype>();
}
