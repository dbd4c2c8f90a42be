/// <summary>
/// The UI panel a card or button belongs to, so click handlers can ignore other panels. None is
/// the value of a panel field left unset.
/// </summary>
public enum AnimatableUIPanel
{
    None,
    TopHud,
    BottomHud,
    CrewPanel,
    TwoUpCardContainer,
    Evolve
}
