namespace Cytera.Core
{
    /// <summary>
    /// Called before a dependency action executes and after it completes.
    /// </summary>
    public delegate void DepedencyActionDelegate();
}
