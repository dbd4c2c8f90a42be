using UnityEngine;
/// <summary>
/// ConstructedSingleButtonDialogWithSlider is a base class which creates a Title and Body using the string hash injection system and a slider widget. Similar to other constructed dialogs.  
/// </summary>
public abstract class ConstructedSingleButtonDialogWithSlider : BaseStandardDialog
{
    /// <summary>
    /// Same object as the base _comp, typed for the slider widget.
    /// </summary>
    public SingleButtonWithSliderConstructedComponent DialogComp;

    void Awake()
    {
        LoadPrefab("Dialog/ConstructedSingleButtonDialogWithSlider");
    }

    /// <summary>
    /// Subclasses can pass another prefab name if it has the same component type.
    /// </summary>
    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        _comp = _prefab.GetComponentInChildren<SingleButtonWithSliderConstructedComponent>();

        DialogComp = _comp as SingleButtonWithSliderConstructedComponent;
    }
}
