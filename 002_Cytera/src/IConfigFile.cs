/// <summary>
/// Abstract base; every concrete subclass must implement the parameterless Execute method.
/// </summary>
public abstract class IConfigFile
{
    public abstract void Execute();
}
