/// <summary>
/// A power; powerFunction names the power prefab that carries its behaviour.
/// </summary>
public class PowerPrototype
{
    public string id;
    public string powerName;
    public string powerDescription;
    public string powerFunction;
    public string readyIcon;
    public int recharge;
    public int firstCharge;
    public int priority;
    public bool stackable;
}
