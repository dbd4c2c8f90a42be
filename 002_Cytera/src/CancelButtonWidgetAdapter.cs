/*
 * Connects a cancel button's settings to the CancelButtonWidgetSource on this object or a child.
 * CheckSource finds the source on first use and caches it. Start then pushes the Inspector's
 * QuestId and AudioClipMap into the source, and SetHandler lets callers attach the click callback
 * once the source has been found.
 */
using UnityEngine;

public class CancelButtonWidgetAdapter : BaseConstructorComponent
{
    #region WIDGET_METHODS

    //------------
    // Public variables

    public string QuestId;
    public AudioClipMap AudioClipMap;

    // Private Variables
    //------------------------
    private CancelButtonWidgetSource _source;

    #endregion

    #region UNITY_METHODS

    //---------------

    protected override void AfterAwake()
    {
        // A missing source is only logged here. Every setter below checks _source and does nothing
        // while it is null.
        if(!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[CancelButtonWidgetAdapter] Adapter on GameObject {0} could not find CancelButtonWidgetSource", gameObject.name));
        }
    }

	private void Start()
    {
        if(CheckSource())
        {
            // The setters skip null values, so an Inspector field left empty keeps the source's
            // current quest id or clip map.
            SetQuestId(QuestId);
            SetAudioClipMap(AudioClipMap);
        }
	}

    //------------
 
    #endregion


    #region WIDGET_METHODS

    //-----------------

    public void SetHandler(GenericClickHandler callback)
    {
        if(_source != null)
        {
            _source.SetHandler(callback);
        }
    }

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        if(_source != null && clipMap != null)
        {
            _source.SetAudioClipMap(clipMap);
        }
    }

    public void SetQuestId(string questId)
    {
        if(_source != null && questId != null)
        {
            _source.SetQuestId(questId);
        }
    }

    //---------------

    private bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<CancelButtonWidgetSource>();
        }

        return (_source != null);
    }

    #endregion
}
