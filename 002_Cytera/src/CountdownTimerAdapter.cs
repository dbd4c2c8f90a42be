/*
 * Passes countdown requests to the CountdownTimerSource on this object or a child. SetTimer copies
 * this adapter's OnComplete delegate to the source before starting it, so the source can call it
 * when the end time has already passed. SetComingSoon switches the source between its countdown
 * labels and its coming-soon label.
 */
using UnityEngine;
using Cytera.MobileNetwork;

public class CountdownTimerAdapter : BaseConstructorComponent
{
    #region WIDGET_METHODS

    //------------------------

    private CountdownTimerSource _source;

    //Public Variables
    public OnCompleteDelegate OnComplete;
    public Color _HighlightColor = new Color(6f / 255f, 45f / 255f, 166f / 255f, 1f);

    #endregion

    #region UNITY_METHODS

    //----------------------
    protected override void AfterAwake()
    {
        if(!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[CountdownTimerAdapter] Adapter on GameObject {0} could not find CountdownTimerSource", gameObject.name));
        }
    }

    //-----------

    #endregion

    #region WIDGET_METHODS

    public void SetComingSoon(bool state)
    {
        if (_source != null)
        {
            _source.SetComingSoon(state);
        }
    }

    public void SetTimer(long to)
    {
        if (_source != null)
        {
            // Assigned before SetTimer because SetTimer reads OnComplete right away.
            _source.OnComplete = OnComplete;
            _source.SetTimer(to);
        }
    }

    private bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<CountdownTimerSource>();
        }

        return (_source != null);
    }

    #endregion
}
