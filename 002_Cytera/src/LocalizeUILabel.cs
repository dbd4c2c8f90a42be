using Cytera.Core;
using UnityEngine;

/// <summary>
/// Utility script to allow a label to dynamically change its text when
/// the master locale changes.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class LocalizeUILabel : InitDependentMonoBehavior
{
    public string locKey;
    private string _setKey = string.Empty;
    private bool _allowEnable = false;    

    protected override void DoStart()
    {
        // Set before SetText so that OnEnable calls, which may come before DoStart, do nothing
        // until initialisation is done.
        _allowEnable = true;
        SetText();
    }

    void OnEnable()
    {
        // Once we've had the labels localized once, 
        // get ready to do it again when the object is enabled.
        if (_allowEnable)
        {
            SetText();
        }
    }

    private void SetText()
    {
        // The key check skips relabelling when locKey is unchanged, so a locale change alone does
        // not refresh text already set for the same key.
        if (this && this.gameObject && _setKey != locKey)
        {
            this.GetComponent<UILabel>().text = GameManager.TextManager.GetText(locKey);
            _setKey = locKey;
        }
    }
}
