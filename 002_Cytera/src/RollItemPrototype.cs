/// <summary>
/// A roll outcome whose change is taken when its maxRange first reaches the draw.
/// </summary>
public class RollItemPrototype
{
    public int maxRange;
    public ReadableChangePrototype changeProto;
}
