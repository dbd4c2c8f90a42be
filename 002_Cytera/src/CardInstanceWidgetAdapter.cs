/*
 * Shows a card instance through the CardInstanceWidgetSource on this object or a child. The card
 * can be set before or after Start: SetCard stores it in _card, and both SetCard and Start call
 * ShowCard, which hands the card to the source only once both exist. Start also applies the
 * Inspector's Scale and Depth.
 */
using UnityEngine;

public class CardInstanceWidgetAdapter : BaseConstructorComponent
{
    #region WIDGET_METHODS

    //------------
    // Public variables

    // Private Variables
    //------------------------
    private CardInstanceWidgetSource _source;

    /// <summary>
    /// Kept so that a card set before the source is ready can still be shown by Start.
    /// </summary>
    private BaseCardInstance _card;

    public float Scale = 1f;
    public int Depth = 105;

    #endregion

    #region UNITY_METHODS

    //---------------

    protected override void AfterAwake()
    {
        if(!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[CardInstanceWidgetAdapter] Adapter on GameObject {0} could not find CardInstanceWidgetSource", gameObject.name));
        }
    }

	// Use this for initialization
    private void Start()
    {
        if (CheckSource())
        {
            _source.SetScale(Scale);
            _source.SetPanelDepth(Depth);
        }

        // Runs even when the source lookup fails, because ShowCard does its own null checks.
        ShowCard();
    }

    //------------
 
    #endregion


    #region WIDGET_METHODS

    //---------------

    public void SetCard(BaseCardInstance card)
    {
        _card = card;

        ShowCard();
    }

    private void ShowCard()
    {
        if(_source != null && _card != null)
        {
            _source.SetCard(_card);
        }
    }

    public void SetModalBackgroundVisibility(bool state)
    {
        // Only a DetailCardController has a modal background, so with any other controller type
        // this call has no effect.
        if(_source != null && _source.CardController is DetailCardController)
        {
            ((DetailCardController)_source.CardController).modalBackground.gameObject.SetActive(state);
        }
    }

    //---------------

    private bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<CardInstanceWidgetSource>();
        }

        return (_source != null);
    }

    #endregion
}
