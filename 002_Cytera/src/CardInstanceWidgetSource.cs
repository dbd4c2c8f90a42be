/*
 * Sets the displayed card model, the panel's render depth and a uniform scale for the card's
 * container.
 */
using UnityEngine;

public class CardInstanceWidgetSource : MonoBehaviour
{
    public CardDisplayController CardController;
    public Transform ScaleContainer;
    public UIPanel Panel;

    //-------------------
    public void SetCard(BaseCardInstance card)
    {        
        CardController.model = card;
    }

    public void SetPanelDepth(int depth)
    {
        if (Panel != null)
        {
            Panel.depth = depth;
        }
    }

    public void SetScale(float scale)
    {
        if (ScaleContainer != null)
        {
            // Skipping an unchanged scale keeps repeated calls from scaling the position again.
            // For example, scale 0.5 turns localPosition (100, 40, 0) into (50, 20, 0) only once.
            if (ScaleContainer.localScale.x != scale)
            {
                ScaleContainer.localScale = Vector3.one * scale;
                ScaleContainer.localPosition *= scale;
            }
        }
    }
}
