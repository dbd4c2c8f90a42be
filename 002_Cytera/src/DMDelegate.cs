/// <summary>
/// Called by a DependencyManager when its chain completes (with a null argument).
/// </summary>
public delegate void DMDelegate(params object[] args);
