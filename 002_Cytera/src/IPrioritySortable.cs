/// <summary>
/// An entry that EventManager.PrioritySort orders; higher values come first.
/// </summary>
public interface IPrioritySortable
{
    int GetPriority();
}
