// Stand-in for the UI kit's UITexture: a widget showing one texture. Nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
