/*
 * Exposes the title label, border sprite and container that TitleWidgetAdapter lays out, and sets
 * the label's text, color and font size.
 */
using UnityEngine;
using Cytera.Valrevex.Common.GameSymbols;

public class TitleWidgetSource : MonoBehaviour
{

    //----------------------
    public UILabel TitleText;
    public UISprite TitleBorder;
    public Transform TitleContainer;

    //-------------------
    public void SetTitle(string title)
    {        
        TitleText.text = title;        
    }
    public void SetTitleColor(Color targetColor)
    {
        TitleText.color = targetColor;
    }

    public void SetTitleSize(int size)
    {
        TitleText.fontSize = size;
    }
}
