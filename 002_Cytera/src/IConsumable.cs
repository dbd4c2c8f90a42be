/// <summary>
/// An item that can be used up; its change removes it from the inventory.
/// </summary>
public interface IConsumable
{
    IPlayerChange GetConsumeChange();
}
