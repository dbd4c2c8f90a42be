// Stand-in for the UI kit's UILabel: a widget that holds its text and font settings. Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = string.Empty;
    public int fontSize = 16;
    public Font trueTypeFont;

    /// <summary>The text shown; null is kept as empty, as the kit does.</summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
}
