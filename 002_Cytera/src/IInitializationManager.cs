/*
 * Abstract base for the init and restart managers. Subclasses create the protected dependency
 * manager in their constructors, and the progress, cleanup and hard-restart members all delegate
 * to it.
 */
using Cytera.Core;

public abstract class IInitializationManager : ILoadingProgress
{
	protected DependencyManager _dependencyManager = null;
    public DependencyManager DependencyManager
    {
        get
        {
            return _dependencyManager;
        }
    }
	
	public abstract void Execute();

	#region ILoadingProgress implementations
	public void Cleanup()
	{
		_dependencyManager.CleanupListeners();
	}
	public int CurrentProgress()
	{
		return _dependencyManager.NumCompleted();
	}
	public int MaxProgress()
	{
		return _dependencyManager.NumActions();
	}
	#endregion
	
	public void HardRestart()
	{
		_dependencyManager.HardRestart();
	}
}
