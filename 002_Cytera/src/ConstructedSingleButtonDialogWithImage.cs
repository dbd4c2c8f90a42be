using UnityEngine;


/// <summary>
/// ConstructedSingleButtonDialogWithImage is a base class which creates a Title at the top like other Constructed Dialogs. 
/// However, it also adds an image below the title, then the body text, then the single button. 
/// This dialog is meant for MOTD dialogs that need an image.
/// </summary>
public abstract class ConstructedSingleButtonDialogWithImage : BaseStandardDialog
{
    /// <summary>
    /// Same object as the base _comp, typed for the title, image, body and single button.
    /// </summary>
    public SingleButtonWithImageConstructedComponent DialogComp;

    void Awake()
    {
        LoadPrefab("Dialog/ConstructedSingleButtonDialogWithImage");
    }

    /// <summary>
    /// Subclasses can call this with another prefab name that carries the same component type.
    /// </summary>
    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        _comp = _prefab.GetComponentInChildren<SingleButtonWithImageConstructedComponent>();

        DialogComp = _comp as SingleButtonWithImageConstructedComponent;
    }
}
