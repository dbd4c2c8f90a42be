using System.Collections.Generic;

/// <summary>
/// A message of the day; motdType lists the MOTDType names of the screens that show it, and ctaClass
/// names its call to action (ctaClass + "CTA").
/// </summary>
public class MOTDPrototype : BaseConditionalPrototype
{
    public string id;
    public List<string> motdType = new List<string>();
    public string title;
    public string description;
    public string image;
    public string ctaClass;
    public List<string> ctaParam = new List<string>();
    public string ctaText;
    public long reshowSecs;
}
