/*
 * Configures an icon widget through the IconWidgetSource on this object or a child. Start applies
 * the Inspector's sprite from atlasName, the audio clip map and the web-icon flag. SetIcon,
 * SetHandler and SetAudioClipMap let callers change these later. CheckSource finds the source on
 * first use and caches it, and every setter does nothing while it is missing.
 */
using UnityEngine;

public class IconWidgetAdapter : BaseConstructorComponent
{
    public UIAtlas atlasName;
    public string iconSpriteName;
	public AudioClipMap _AudioClipMap;
    #region WIDGET_METHODS

    //------------
    // Public variables
    public bool showWebIcon;
    // Private Variables
    //------------------------
    protected IconWidgetSource _source;

    #endregion

    #region UNITY_METHODS

    //---------------
    /// <summary>
    /// Adds Border Accordingly
    /// </summary>
    /// <param name="Container"></param>

    protected override void AddBorder(GameObject Container, Transform originPrefab)
    {
        // Only calls the base class; the override adds no behavior of its own.
        base.AddBorder(Container, originPrefab);
    }

    protected override void AfterAwake()
    {
        if (!CheckSource())
		{
			Cytera.Core.GameLog.LogAlways(string.Format("[IconWidgetAdapter] Adapter on GameObject {0} could not find IconWidgetSource", gameObject.name));
		}
    }

	// Use this for initialization
    private void Start()
    {
		if(CheckSource())
        {
			SetIcon(iconSpriteName);
            // SetAudioClipMap skips a null _AudioClipMap, leaving the source's current clip map in
            // place.
            SetAudioClipMap(_AudioClipMap);
            if (_source != null)
            {
                _source.ShowWebIcon(showWebIcon);
            }
        }
    }
    #endregion

    #region WIDGET_METHODS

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

    //---------------

	protected bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<IconWidgetSource>();
        }

        return (_source != null);
    }



    #endregion

    #region Icon Methods

	public void SetIcon(string iconName)
	{
		// The exact type test rejects subclasses of IconWidgetSource. iconSpriteName is updated
		// only when the icon is actually applied.
		if(CheckSource() && _source != null && _source.GetType() == typeof(IconWidgetSource))
		{
            iconSpriteName = iconName;
			_source.SetIcon(atlasName, iconName);
		}
	}

    #endregion
}
