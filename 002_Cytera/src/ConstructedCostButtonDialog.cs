using UnityEngine;


/// <summary>
/// ConstructedCostButtonDialog is a base class which creates a Title, then Body, then a single button with a cost as the text.  
/// </summary>
public abstract class ConstructedCostButtonDialog : BaseStandardDialog
{
    /// <summary>
    /// Same object as the base _comp, typed for the cost widget.
    /// </summary>
    public CostedDialogComponent DialogComp;

    protected bool _started = false;
    protected int _cost;
    protected CurrencyType _currency;

    void Awake()
    {
        LoadPrefab("Dialog/ConstructedCostDialog");
    }

    protected void LoadPrefab(string prefabName)
    {
        _prefab = LoadDialogPrefab(prefabName);
        _comp = _prefab.GetComponentInChildren<CostedDialogComponent>();

        DialogComp = _comp as CostedDialogComponent;
    }

    /// <summary>
    /// Cost set before Start is only stored; Start pushes it to the widget once the component is
    /// ready.
    /// </summary>
    void Start()
    {
        _started = true;

        ShowCost();

        AfterStart();
    }

    /// <summary>
    /// Hook for subclasses to wire widgets after the cost has first been shown.
    /// </summary>
    protected virtual void AfterStart()
    {

    }

    public void SetCost(CurrencyType currency, int cost)
    {
        _currency = currency;
        _cost = cost;

        ShowCost();
    }

    /// <summary>
    /// Skips the widget until Start has run, so SetCost is safe to call straight after creation.
    /// </summary>
    private void ShowCost()
    {
        if(_started)
        {
            DialogComp.CostWidget.SetCost(_currency, _cost);
        }
    }
}
