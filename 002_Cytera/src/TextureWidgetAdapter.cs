/*
 * Passes a texture name and dimensions from the Inspector to the TextureWidgetSource on this
 * object or a child. Start looks up the source, then applies TextureName, then height and width.
 * Both setters can also be called later and do nothing while no source has been found.
 */
using UnityEngine;

public class TextureWidgetAdapter : BaseConstructorComponent
{

    #region WIDGET_METHODS

    public string TextureName;
    public int height;
    public int width;

    private TextureWidgetSource _source;

    #endregion

    #region UNITY_METHODS

    protected override void AfterAwake()
    {
        if (!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[BackgroundWidgetAdapter] Adapter on GameObject {0} could not find BackgroundWidgetSource", gameObject.name));
        }
    }

    // Use this for initialization
    private void Start()
    {
        CheckSource();
        
        SetTextureByName(TextureName);
        // The arguments go height first, then width, matching SetDimensions in both classes.
        SetDimensions(height, width);
        
    }

    #endregion


    #region WIDGET_METHODS

    public void SetTextureByName(string name)
    {
        if (_source)
        {
            _source.SetTextureByName(name);
        }
    }

    public void SetDimensions(int height, int width)
    {
        if(_source)
        {
            _source.SetDimensions(height,width);
        }
    }

    private bool CheckSource()
    {
        if (_source == null)
        {
            _source = gameObject.GetComponentInChildren<TextureWidgetSource>();
        }

        return (_source != null);
    }

    #endregion
}
