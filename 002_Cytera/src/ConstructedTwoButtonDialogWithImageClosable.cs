using UnityEngine;

/// <summary>
/// The ConstructedTwoButtonDialogWithImage is a specific version of ConstructedTwoButtonDialog which
/// allows the pressing of a button like the BaseStandardDialog. This allows us to use the default
/// close button we use for MOTD dialogs as well as the back button.
/// </summary>
public abstract class ConstructedTwoButtonDialogWithImageClosable : BaseStandardDialog
{
    public TwoButtonWithImageConstructedComponentClosable DialogComp;
    
    void Awake()
    {
        LoadPrefab("Dialog/ConstructedTwoButtonDialogWithImageClosable");
    }

    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        // Looked up as the non-closable type; the cast yields null unless the component is the
        // closable subclass.
        _comp = _prefab.GetComponentInChildren<TwoButtonWithImageConstructedComponent>();

        DialogComp = _comp as TwoButtonWithImageConstructedComponentClosable;
    }
}
