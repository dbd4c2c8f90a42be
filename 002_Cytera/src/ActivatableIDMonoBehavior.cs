/// <summary>
/// A frame that a scene manager builds once and its context activates on each entry, redrawing it.
/// </summary>
public abstract class ActivatableIDMonoBehavior : InitDependentMonoBehavior
{
    public abstract void Activate();
}
