using UnityEngine;

/// <summary>
/// ConstructedNoButtonDialog is a base class which creates a Title and Body using the string hash injection system.  
/// </summary>
public abstract class ConstructedNoButtonDialog : BaseStandardDialog
{
    public GenericConstructedComponent DialogComp;

    protected virtual void Awake()
    {
        LoadPrefab("Dialog/ConstructedNoButtonDialog");
    }

    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        _comp = _prefab.GetComponentInChildren<GenericConstructedComponent>();

        DialogComp = _comp as GenericConstructedComponent;
    }

    /// <summary>
    /// Swallows every back press, so this dialog never closes from the back button and must be
    /// closed in code.
    /// </summary>
    public override bool HandleBackButton(BackButtonEvent evt)
    {
        // If your dialog needs to do more than just catch the back button, you're probably looking
        // for ConstructedSingleButtonDialog or another that has a single passive action. This removes
        // the back button to exit - the dialog needs to be explicitly closed through code.
        return true;
    }
}
