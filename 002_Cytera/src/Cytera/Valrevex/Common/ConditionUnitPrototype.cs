namespace Cytera.Valrevex.Common
{
    /// <summary>
    /// A condition group together with the result the group must give for the unit to match.
    /// </summary>
    public class ConditionUnitPrototype
    {
        public ConditionGroupPrototype conditionGroup;
        public bool expectedResult = true;
    }
}
