/// <summary>
/// Which consumables the training frame lists; the filter button cycles through them in this order.
/// </summary>
public enum TrainFilterType
{
    TRAINING,
    PROMOTION,
    HEROES,
    ALL
}
