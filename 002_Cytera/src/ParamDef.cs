using System;

/// <summary>
/// Declares one parameter of a power component or event effect: its arg key, its value type and the
/// default that fills the arg list when the data leaves it out.
/// </summary>
public class ParamDef
{
    public readonly string name;
    public readonly Type type;
    public readonly object defaultValue;

    public ParamDef(string name, Type type, object defaultValue = null)
    {
        this.name = name;
        this.type = type;
        this.defaultValue = defaultValue;
    }
}
