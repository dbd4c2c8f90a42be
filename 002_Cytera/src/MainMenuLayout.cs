/*
 * Lays out a horizontal row of child buttons so they share the screen width left over after a left
 * margin. Start collects the buttons, works out the free width with computeSize and moves the
 * panel left by that width plus MarginLeftOffset. layout runs once, on the first LateUpdate,
 * because mDirty starts true and is cleared there. It uses the widths that Start stored in mWidth
 * and mButtonWidth.
 */
using UnityEngine;

public class MainMenuLayout : MonoBehaviour {

    public GameObject MarginLeftObject;
    public int MarginLeftOffset;

    float mWidth;
    float mButtonWidth;
    UIButton[] mButtons;
    bool mDirty = true;


    void Start()
    {
        mButtons = GetComponentsInChildren<UIButton>();
        computeSize();

        transform.localPosition = new Vector3(-(mWidth + MarginLeftOffset), 0f, 0f);
    }

    void computeSize()
    {
        // With no buttons nothing is computed, which also avoids dividing by zero below.
        if (mButtons.Length == 0) return;

        UIRoot ui = NGUITools.FindInParents<UIRoot>(gameObject);
        // The UI root's manual height times the camera aspect gives the screen width in UI units.
        // For example, 640 × 1.5 = 960.
        mWidth = ui.manualHeight * UICamera.mainCamera.aspect;

        if (MarginLeftObject != null)
        {
            UISprite marginSprite = MarginLeftObject.GetComponentInChildren<UISprite>();

            if (marginSprite != null)
            {
                // The margin sprite's x position and its aspect-scaled width are both taken off
                // the free width.
                mWidth -= (marginSprite.transform.position.x + marginSprite.width * UICamera.mainCamera.aspect);
            }
        }

        mWidth -= MarginLeftOffset;

        // For example, 960 free units and 3 buttons give 320 per button.
        mButtonWidth = mWidth / mButtons.Length;
    }

    void layout()
    {
        if (mButtons.Length == 0) return;

        for (int i = 0; i < mButtons.Length; ++i)
        {
            UIButton button = mButtons[i];
            UISprite background = button.transform.Find("Background").GetComponent<UISprite>();
            Vector3 scale = background.transform.localScale;

            if (i == 0)
            {
                // The first button also takes MarginLeftOffset, and its label moves right by half
                // the offset. Dividing by scale.x makes the shown width match the target, and a
                // zero scale counts as 1.
                background.width = (int)((mButtonWidth + MarginLeftOffset) / (scale.x != 0 ? scale.x : 1));
                button.transform.Find("Label").transform.localPosition += Vector3.right * (MarginLeftOffset * 0.5f);
            }
            else
            {
                background.width = (int)(mButtonWidth / (scale.x != 0 ? scale.x : 1));
            }

            background.transform.localPosition = new Vector3(0, background.transform.localPosition.y, background.transform.localPosition.z);

            button.transform.localPosition = Vector3.zero;
            BoxCollider box = button.transform.GetComponent<BoxCollider>();

            if (box != null)
            {
                // The collider is sized to the background after scaling, so the clickable area
                // matches what is drawn.
                box.size = new Vector3(background.localSize.x * scale.x, background.localSize.y * scale.y, 0);
            }
        }

        // The table places the resized buttons on its next update.
        GetComponent<UITable>().repositionNow = true;
    }
    void LateUpdate()
    {
		if (mDirty)
        {
            mDirty = false;
            layout ();
        }
	}
}
