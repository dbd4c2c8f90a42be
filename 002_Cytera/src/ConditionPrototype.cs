/// <summary>
/// One test of a condition group; attribute keeps the raw data value (number, text, bool or list).
/// </summary>
public class ConditionPrototype
{
    public string test;
    public object attribute;
}
