/// <summary>
/// Something that costs energy to start, such as a mission or a PVP battle.
/// </summary>
public interface IEnergyDeductor
{
    int EnergyCost();
}
