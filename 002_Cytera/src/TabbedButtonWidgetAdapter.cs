/*
 * Configures a tabbed button through the TabbedButtonWidgetSource on this object or a child. The
 * Inspector fields hold localization keys for the locked and unlocked button text and the tab
 * caption, plus a quest id, a clip map and two tint colors. Start pushes all of them once the
 * source is found. The keyed setters look the text up through the text manager and pass it to the
 * plain setters, which forward to the source and do nothing while it is missing.
 */
using UnityEngine;

public class TabbedButtonWidgetAdapter : BaseConstructorComponent
{
    #region WIDGET_METHODS

    //------------
    // Public variables

    public string _UnlockLocKey;
    public string _LockLocKey;
    public string _QuestId;
    public AudioClipMap _AudioClipMap;
    public Color _TabTextTintColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Each color channel is 0xA0/255, about 0.63, with full alpha, which gives a mid-grey border
    /// by default.
    /// </summary>
    public Color _TabBorderTintColor = new Color(0xA0 / 255.0f, 0xA0 / 255.0f, 0xA0 / 255.0f, 0xFF / 255.0f);
    public string _TabTextLocKey;
    
    // Private Variables
    //------------------------
    protected TabbedButtonWidgetSource _source;

    #endregion

    #region UNITY_METHODS

    //---------------
    /// <summary>
    /// Adds Border Accordingly
    /// </summary>
    /// <param name="Container"></param>

    protected override void AddBorder(GameObject Container, Transform originPrefab)
    {
        // Only calls the base class.
        base.AddBorder(Container, originPrefab);
    }

    protected override void AfterAwake()
    {     
        if (!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[ButtonWidgetAdapter] Adapter on GameObject {0} could not find ButtonWidgetSource", gameObject.name));
        }

    }

	// Use this for initialization
    private void Start()
    {
        if(CheckSource())
        {
            // SetTextByKey skips empty keys, so a blank field keeps the button's current text for
            // that state.
            SetTextByKey(ButtonType.Lock  , _LockLocKey);
            SetTextByKey(ButtonType.Unlock, _UnlockLocKey);
            // A null quest id or clip map is skipped, but an empty quest id string is still passed
            // on.
            SetQuestId(_QuestId);
            SetAudioClipMap(_AudioClipMap);

            SetTabTextByKey (_TabTextLocKey);
            SetTabTextColor (_TabTextTintColor);
            // The colors are always applied, so the Inspector defaults of white text and a grey
            // border overwrite the prefab's colors.
            SetTabBorderColor (_TabBorderTintColor);
        }
	}

    //------------
 
    #endregion


    #region WIDGET_METHODS

    //-----------------

    public void SetTabTextColor (Color targetColor)
    {
        if(_source != null)
        {
            _source.SetTabTextColor(targetColor);
        }
    }

    public void SetTabBorderColor (Color targetColor)
    {
        if(_source != null)
        {
            _source.SetTabBorderColor(targetColor);
        }
    }

    public void SetTabTextByKey(string locKey)
    {       
        if (!string.IsNullOrEmpty(locKey))
        {
            string text = GameManager.TextManager.GetText(locKey);
            SetTabText(text);
        }
    }

    public void SetTabText(string text)
    {
        if(_source != null)
        {
            _source.SetTabText(text);
        }
    }    

    public void SetTextByKey(ButtonType type, string locKey)
    {       
        if (!string.IsNullOrEmpty(locKey))
        {
            string text = GameManager.TextManager.GetText(locKey);
            SetText(type, text);
        }
    }

    public void SetText(ButtonType type, string text)
    {
        if(_source != null)
        {
            _source.SetText(type, text);
        }
    }

	public void SetHandler(GenericClickHandler callback)
	{
		if(_source != null)
		{
			_source.SetHandler(callback);
		}
	}

    public void SetLock(bool locked)
    {
        if(_source != null)
        {
            _source.SetLock(locked);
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

    protected bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<TabbedButtonWidgetSource>();
        }

        return (_source != null);
    }

    #endregion
}
