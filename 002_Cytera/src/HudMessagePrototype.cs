using System.Collections.Generic;

/// <summary>
/// A message shown on the HUD; type picks its instance class (EnergySale, GemSale, MenuBar,
/// Warning), text and images are read in order.
/// </summary>
public class HudMessagePrototype : BaseConditionalPrototype
{
    public string type;
    public int order;
    public List<string> text = new List<string>();
    public List<string> images = new List<string>();
    public bool showCountdown;
}
