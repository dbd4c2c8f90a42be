/// <summary>
/// Lock keeps the content locked until its conditions pass; Show makes it available whatever its conditions say.
/// </summary>
public enum LockType
{
    Lock,
    Show
}
