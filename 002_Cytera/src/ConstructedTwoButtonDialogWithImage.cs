using UnityEngine;

/// <summary>
/// ConstructedTwoButtonDialogWithImage is a base class which creates a Title at the top like other Constructed Dialogs. 
/// However, it also adds an image below the title, then the body text, then two button at the bottom of the 
/// dialog. This dialog was created to sppport the new MOTD CTA feature. 
/// </summary>
public abstract class ConstructedTwoButtonDialogWithImage : BaseStandardDialog
{
    /// <summary>
    /// Same object as the base _comp, typed for the image and two buttons.
    /// </summary>
    public TwoButtonWithImageConstructedComponent DialogComp;
    
    void Awake()
    {
        LoadPrefab("Dialog/ConstructedTwoButtonDialogWithImage");
    }

    /// <summary>
    /// Subclasses can pass another prefab name if it has the same component type.
    /// </summary>
    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        _comp = _prefab.GetComponentInChildren<TwoButtonWithImageConstructedComponent>();

        DialogComp = _comp as TwoButtonWithImageConstructedComponent;
    }
}
