using System.Collections;

/// <summary>
/// What a quest runs when it becomes available or completes; Execute runs as a coroutine.
/// </summary>
public interface IQuestScript
{
    IEnumerator Execute();
}
