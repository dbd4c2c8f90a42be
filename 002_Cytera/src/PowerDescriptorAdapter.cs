/*
 * Shows a power's title, description and icon through the PowerDescriptorSource on this object or
 * a child. A power set before the source is ready is kept in _power and shown in Start, which also
 * applies TintColor. SetPower shows the power at once when the source exists.
 */
using Cytera.Core;
using UnityEngine;

public class PowerDescriptorAdapter : BaseConstructorComponent
{
    #region WIDGET_METHODS

    private PowerDescriptorSource _source;


    public Color TintColor = Color.black;

    public Color IconTintColor = Color.white;

    private PowerPrototype _power;

    #endregion

    #region UNITY_METHODS

    protected override void AfterAwake()
    {
        if (!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[PowerDescriptorAdapter] Adapter on GameObject {0} could not find PowerDescriptorSource",gameObject.name));
        }
    }


    // Use this for initialization
    private void Start()
    {
        if (CheckSource())
        {
            SetTint(TintColor);
            ShowPower();
        }
    }

    #endregion

    
    #region WIDGET_METHODS

    public void SetTint(Color tint)
    {
        // Black counts as no tint, so the default TintColor leaves the source's colors alone. Any
        // other tint recolors the text and resets the icon to IconTintColor.
        if (_source != null && tint != Color.black)
        {
            _source.SetTint(tint);
            _source.PowerIcon.color = IconTintColor;
        }
    }

    public void SetPower(PowerPrototype power)
    {
        _power = power;
        ShowPower();
    }


    private void ShowPower()
    {
        if (_source != null && _power!=null)
        {
            _source.SetPower(_power);
        }
    }
    
    private bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<PowerDescriptorSource>();
        }

        return (_source != null);
    }

    #endregion
}
