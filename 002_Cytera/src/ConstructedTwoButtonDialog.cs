using UnityEngine;

/// <summary>
/// ConstructedTwoButtonDialog is a base class which creates a Title and Body using the string hash injection system.  
/// This class looks just like ConstructedSingleButtonDialog but has two buttons instead.
/// </summary>
public abstract class ConstructedTwoButtonDialog : BaseStandardDialog
{
    public TwoButtonConstructedComponent DialogComp;
    
    void Awake()
    {
        LoadPrefab("Dialog/ConstructedTwoButtonDialog");
    }

    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        // Looked up by the generic type and then cast, so DialogComp is null if the component is
        // not a TwoButtonConstructedComponent.
        _comp = _prefab.GetComponentInChildren<GenericConstructedComponent>();

        DialogComp = _comp as TwoButtonConstructedComponent;
    }
}
