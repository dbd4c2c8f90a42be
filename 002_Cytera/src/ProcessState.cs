/// <summary>
/// Life cycle of a dependency action or chain. WAITING is the default, so new actions and managers
/// start there.
/// </summary>
public enum ProcessState
{
    WAITING,
    RUNNING,
    COMPLETE,
    CANCELLED
}
