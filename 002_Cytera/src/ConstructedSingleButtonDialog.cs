using UnityEngine;

/// <summary>
/// ConstructedSingleButtonDialog is a base class which creates a Title and Body using the string hash injection system.  
/// </summary>
public abstract class ConstructedSingleButtonDialog : BaseStandardDialog
{
    public SingleButtonConstructedComponent DialogComp;

    protected virtual void Awake()
    {
        LoadPrefab("Dialog/ConstructedSingleButtonDialog");
    }

    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        // Looked up by the generic type, then cast; DialogComp is null if the found component is
        // not a SingleButtonConstructedComponent.
        _comp = _prefab.GetComponentInChildren<GenericConstructedComponent>();

        DialogComp = _comp as SingleButtonConstructedComponent;
    }
}
