// Stand-in for the UI kit's UILabel: a widget that holds its text and font settings. Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 16;
    public Font trueTypeFont;
}
