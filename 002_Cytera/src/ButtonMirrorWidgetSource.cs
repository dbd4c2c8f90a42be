/*
 * Mirrors a button by negating local positions along x and/or y. The background and foreground
 * also have their local scale negated, while the label only moves. Each call negates again, so
 * calling twice with the same flags restores the original layout. References that are not assigned
 * are skipped.
 */
using UnityEngine;

public class ButtonMirrorWidgetSource : ButtonWidgetSource
{
    public GameObject buttonBackground;
    public GameObject buttonForeground;
    public UILabel buttonLabel;
	
	public void SetMirror(bool xAxis, bool yAxis)
	{
        SetMirrorToObject(this.buttonBackground, xAxis, yAxis);
        SetMirrorToObject(this.buttonForeground, xAxis, yAxis);
        // Position only for the label, so that its text is not drawn reversed.
        SetMirrorToObject(this.buttonLabel.gameObject, xAxis, yAxis, true);
	}

    void SetMirrorToObject(GameObject gameObject, bool xAxis, bool yAxis, bool positionOnly = false)
    {
        if (gameObject != null)
        {
            if (xAxis)
            {
                Vector3 scale = gameObject.transform.localScale;
                scale.x *= -1;
                Vector3 pos = gameObject.transform.localPosition;
                // Example: a local x of 30 becomes -30, and a scale x of 1 becomes -1 unless
                // `positionOnly` is set.
                pos.x *= -1; 
                if (!positionOnly)
                    gameObject.transform.localScale = scale;
                
                gameObject.transform.localPosition = pos;
            }

            if (yAxis)
            {
                Vector3 scale = gameObject.transform.localScale;
                scale.y *= -1;
                Vector3 pos = gameObject.transform.localPosition;
                pos.y *= -1; 
                if (!positionOnly)
                    gameObject.transform.localScale = scale;
                
                gameObject.transform.localPosition = pos;
            }
        }
    }
}
