/*
 * Lays out a title bar over the area of a BoxCollider and styles its label through a
 * TitleWidgetSource on this object or its children, inactive ones included. ResizeBoundary runs
 * from OnEnable through Refresh and again from Start. It sets the label's color, pivot and
 * localized text, and places the border container at the collider's top edge with the label
 * PaddingTop below it. It then sizes both to the collider's width and disables the collider. The
 * setters let callers restyle the title afterwards.
 */
using System;
using UnityEngine;

public class TitleWidgetAdapter : BaseConstructorComponent
{
    #region WIDGET_METHODS

    //------------
    // Public variables

    public string TitleLocKey;
    public BoxCollider Boundary;
    public Color HighlightsTintColor = new Color(0f, 169f/255f, 1f, 1f);
    public Color MidtonesTintColor = new Color(0f, 66f/255f, 110f/255f, 1f);
    public UIWidget.Pivot TitleLabelAligment = UIWidget.Pivot.Left;
    public int TitleLabelOffset = 30;
    public int TitleLabelOffset2 = 0;
    public int TitleSize = 26;
    public int TitleDepth = 10;
    public int PaddingTop = 40;
    /// <summary>
    /// When set, ResizeBoundary returns early once a layout has finished, so later enables and
    /// Refresh calls change nothing.
    /// </summary>
    public bool OnlyConstructOnce;
    public int OverrideBackgroundHeight;
    
    // Private Variables
    //------------------------
    private UIRoot mRoot;
    private bool _canResize = true;
    private TitleWidgetSource _source;

    private bool _constructed;
    #endregion

    #region UNITY_METHODS

    //---------------
    
    protected override void AfterAwake()
    {
        if(!CheckSource())
        {
            Cytera.Core.GameLog.LogAlways(string.Format("[TitleWidgetAdapter] Adapter on GameObject {0} could not find TitleWidgetAdapter", gameObject.name));
        }
    }

	// Use this for initialization
    private void Start()
    {
        CheckSource();
        ResizeBoundary();
    }

    private void OnEnable()
    {
        Refresh();
    }

    private void OnDisable()
    {
        // Dropping the cached source after a finished layout makes the next CheckSource search the
        // children again.
        if (_source && _constructed)
            _source = null;
    }

    //------------
 
    #endregion

    #region WIDGET_METHODS

    public void Refresh()
    {
        if (CheckSource())
        {
            ResizeBoundary();
        }
    }

    private void ResizeBoundary()
    {
        if (_source == null || !_canResize || (_constructed && OnlyConstructOnce))
        {
            return;
        }

        _source.TitleText.color = HighlightsTintColor;

        _source.TitleText.pivot = TitleLabelAligment;

        // The text manager is used only when GameManager.Instance exists; otherwise the title
        // keeps its current text.
        if (!string.IsNullOrEmpty(TitleLocKey) && GameManager.Instance != null)
        {
            _source.TitleText.text = GameManager.TextManager.GetText(TitleLocKey);
        }

        // Without a Boundary this block is skipped and _constructed stays false, so only the
        // colors, pivot, text and size are applied.
        if (Boundary != null)
        {
            Vector2 dimensions = new Vector2(Boundary.size.x, Boundary.size.y);
        
            if(mRoot == null)
            {
                mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
            }

            Vector3 backgroundTopPosInPixels = Vector3.zero;
            Vector3 labelPosInPixels = Vector3.zero;

            if (mRoot != null)
            {
                Vector3 backgroundTopPos = Boundary.center;
                backgroundTopPos.y += Boundary.size.y * .5f; 
                // Collider units become world offsets by multiplying by 2 and the collider's x
                // scale, then dividing by the root's manual height. A top at y 50, with scale 1
                // and height 720, gives about 0.139.
                backgroundTopPosInPixels = backgroundTopPos * 2 * Boundary.transform.localScale.x / mRoot.manualHeight;

                Vector3 initLabelPos = Boundary.center;
                // Left and Right alignment set anchor offsets instead of moving the label. Only
                // Center shifts the label's x by TitleLabelOffset.
                switch(TitleLabelAligment)
                {
                    case UIWidget.Pivot.Left:
                        _source.TitleText.leftAnchor.absolute = TitleLabelOffset;
                        if(TitleLabelOffset2 != 0)
                        {
                            _source.TitleText.rightAnchor.absolute = -TitleLabelOffset2;
                        }
                        break;
                    case UIWidget.Pivot.Center:
                        initLabelPos.x += TitleLabelOffset;
                        break;
                    case UIWidget.Pivot.Right:
                        _source.TitleText.rightAnchor.absolute = -TitleLabelOffset;
                        if(TitleLabelOffset2 != 0)
                        {
                            _source.TitleText.leftAnchor.absolute = TitleLabelOffset2;
                        }
                        break;
                }

                initLabelPos.y += Boundary.size.y * .5f;
                // The label sits PaddingTop below the top edge. With center y 0, size y 100 and
                // padding 40, it ends at y 10 before conversion.
                initLabelPos.y -= PaddingTop;

                labelPosInPixels = initLabelPos * 2 * Boundary.transform.localScale.x / mRoot.manualHeight;
            }

            // Without a UIRoot both offsets stay zero, so the container and the label land on the
            // collider's own position.
            Vector3 backgroundPos = new Vector3(backgroundTopPosInPixels.x + Boundary.transform.position.x, backgroundTopPosInPixels.y + Boundary.transform.position.y, 0f);
            Vector3 labelPos = new Vector3(labelPosInPixels.x + Boundary.transform.position.x, labelPosInPixels.y + Boundary.transform.position.y, 0f);

            // Each width is divided by its widget's x scale so it matches the collider's width; a
            // collider 400 wide with scale 1 gives 400.
            _source.TitleBorder.width = (int)((dimensions.x / _source.TitleBorder.transform.localScale.x));
            
            if(OverrideBackgroundHeight > 0)
            {
                _source.TitleBorder.height = OverrideBackgroundHeight;
            }

            // The label width drops the first offset and adds the second, so 400 - 30 + 0 gives
            // 370.
            _source.TitleText.width = (int)((dimensions.x / _source.TitleText.transform.localScale.x)) - Mathf.Abs(TitleLabelOffset) + Mathf.Abs(TitleLabelOffset2);
            _source.TitleText.height = TitleSize + 2; // Add two to handle descenders such as "g" and "y"

            _source.TitleContainer.transform.position = backgroundPos;
            _source.TitleText.transform.position = labelPos;
            _source.TitleText.depth = TitleDepth;
            
            _constructed = true;

            Boundary.enabled = false;
        }

        _source.SetTitleSize(TitleSize);
        _source.TitleBorder.color = MidtonesTintColor;
    }

    public void SetFrameColor(Color color)
    {
        // The color is stored first, so a later ResizeBoundary reapplies it even if no source is
        // found now.
        MidtonesTintColor = color;
        if(CheckSource() && _source.TitleBorder != null)
        {
            _source.TitleBorder.color = color;
        }
    }

    public void SetTitleByKey(string locKey)
    {
        if(!String.IsNullOrEmpty(locKey))
        {
            // Uses GetTextByKey, unlike the GetText call in ResizeBoundary; empty keys are
            // ignored.
            SetTitle(GameManager.TextManager.GetTextByKey(locKey));
        }
    }

    public void SetTitleColor(Color titlecolor)
    {
        if(CheckSource())
        {
            _source.SetTitleColor(titlecolor);
            HighlightsTintColor = titlecolor;
        }
    }

    public void SetTitleSize(int size)
    {
        if(CheckSource())
        {
            _source.SetTitleSize(size);
        }
    }

    public void SetTitle(string title)
    {
        if(CheckSource())
        {
            _source.SetTitle(title);
        }
    }

    //---------------

    private bool CheckSource()
    {
        if (_source == null)
        {
            var sources = GetComponentsInChildren<TitleWidgetSource>(true);
            // When several sources exist, the first match is used. The true argument lets inactive
            // children count.
            _source = sources != null && sources.Length > 0 ? sources[0] : null;
        }

        return (_source != null);
    }

    #endregion
}
