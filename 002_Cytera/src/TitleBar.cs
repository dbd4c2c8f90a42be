/*
 * A stack of titles, each a TitleItem instance, with a static API usable before the bar exists.
 * Calls made while no instance is registered edit _cachedText, which DoStart replays as pushes.
 * Pushing shifts earlier titles up and left so the newest sits lowest, and popping shifts them
 * back. After each change, a coroutine recolours the labels one frame later. SetLocal replaces the
 * top title's text by fading it out, swapping the text in AlphaFinished and fading it back in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TitleBar : InitDependentMonoBehavior
{
    public Transform TitleItem;

    public float TitleHeight;

    List<TitleItem> mTitleItems = new List<TitleItem>();

    private static TitleBar _instance;

    /// <summary>
    /// Static, so titles pushed before any TitleBar awakes survive until DoStart replays them in
    /// order.
    /// </summary>
    private static List<string> _cachedText = new List<string>();
    private Vector3 startPosition;

    public Color TopColor;
    public Color BottomColor;
    public Color InactiveColor;

    /// <summary>
    /// Tween and text held between SetLocal starting a fade-out and AlphaFinished applying the
    /// text.
    /// </summary>
    private TweenAlpha mAlphaFinishedTargetTween;

    private string mAlphaFinishedTargetLabel; 

    /// <summary>
    /// Gets the instance of the TitleBar
    /// </summary>
    /// <value>The instance.</value>
    public static TitleBar Instance
    {
        get
        {
            return _instance;
        }
    }

    protected override void DoAwake()
    {
        _instance = this;
        // Captured here so Show can reset the bar before sliding it in.
        startPosition = this.gameObject.transform.localPosition;
    }

    protected override void DoStart()
    {
        if (_cachedText.Count > 0)
        {
            for (int i = 0; i < _cachedText.Count; i++)
            {
                PushLocal(_cachedText[i]);
            }

            _cachedText.Clear();
        }
    }

    /// <summary>
    /// Removes the top title from the TitleBar
    /// </summary>
    public static void Pop()
    {
        if (_instance == null)
        {
            if (_cachedText.Count > 0)
            {
                _cachedText.RemoveAt(_cachedText.Count - 1);
            }
            return;
        }

        _instance.PopLocal();
    }

    void PopLocal()
    {
        if (mTitleItems.Count == 0)
        {
            return;
        }

        Destroy(mTitleItems[mTitleItems.Count - 1].gameObject);
        mTitleItems.RemoveAt(mTitleItems.Count - 1);

        // Reverses the push offset; MoveAll only moves items when more than one remains.
        MoveAll(new Vector3(TitleHeight * 0.5f, -TitleHeight, 0));

        SetColors();
    }

    void MoveAll(Vector3 offset)
    {
        // The count is checked before a push adds its item, so pushing the second title leaves the
        // first in place.
        if (mTitleItems.Count > 1)
        {
            for (int i = 0; i < mTitleItems.Count; i++)
            {
                mTitleItems[i].MoveTitle(offset);
            }
        }
    }

    void PushLocal(string label)
    {
        GameObject titleInstance = (GameObject)Instantiate(TitleItem.gameObject);
        TitleItem newTitle = titleInstance.GetComponent<TitleItem>();
        if (newTitle != null)
        {
            newTitle.Label.text = label;

            titleInstance.transform.parent = this.transform;
            titleInstance.name = label;

            titleInstance.transform.localScale = Vector3.one;

            newTitle.SetPosition(Vector3.zero);
            newTitle.Label.alpha = 1;
            newTitle.ItemAlphaTween.PlayForward();
            newTitle.LabelAlphaTween.PlayForward();
            // Later titles start one TitleHeight lower and half a TitleHeight right. With
            // TitleHeight 40, the second title sits at (20, -40); pushing a third moves the first
            // to (-20, 40) and the second to (0, 0), with the new one at (20, -40).
            if (mTitleItems.Count > 0)
            {
                newTitle.SetPosition(Vector3.down * (TitleHeight) + Vector3.right * TitleHeight * 0.5f);
            }

            MoveAll(new Vector3(-TitleHeight * 0.5f, TitleHeight, 0));
            mTitleItems.Add(newTitle);
            SetColors();
        }
    }


    /// <summary>
    /// Adds a new title to the TitleBar
    /// </summary>
    /// <param name="label">The title string</param>
    public static void Push(string label)
    {
        if (_instance == null)
        {
            _cachedText.Add(label);
        }
        else
        {
            _instance.PushLocal(label);
        }
    }

    void SetColors()
    {
        // StartCoroutine cannot run on an inactive GameObject, so recolouring is skipped while the
        // bar is hidden.
        if(gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitThenSetColors());
        }
    }

    IEnumerator WaitThenSetColors()
    {
        yield return null;

        if (mTitleItems.Count == 1)
        {
            UILabel label = mTitleItems[0].Label;
            TweenColor tween = mTitleItems[0].LabelColorTween;

            tween.from = label.color;
            tween.to = TopColor;
            tween.PlayForward();
        }
        else if (mTitleItems.Count > 1)
        {
            UILabel label = mTitleItems[mTitleItems.Count - 1].Label;
            TweenColor tween = mTitleItems[mTitleItems.Count - 1].LabelColorTween;

            tween.from = label.color;
            tween.to = BottomColor;
            tween.PlayForward();
            // Earlier titles play their tween in reverse, from their current colour toward
            // InactiveColor.
            for (int i = 0; i < mTitleItems.Count - 1; i++)
            {
                label = mTitleItems[i].Label;
                tween = mTitleItems[i].LabelColorTween;

                tween.from = InactiveColor;
                tween.to = label.color;
                tween.PlayReverse();
            }
        }
    }

    /// <summary>
    /// Sets a single title to the TitleBar
    /// </summary>
    /// <param name="label">The title string</param>
    public static void Set(string label)
    {
        if (_instance == null)
        {
            // Without an instance, Set replaces the whole cache with this one label.
            _cachedText.Clear();
            _cachedText.Add(label);
        }
        else
        {
            _instance.SetLocal(label);
        }
    }

    void SetLocal(string label)
    {
        if (mTitleItems.Count == 0)
        {
            // Goes through the static Push, which reaches PushLocal because an instance exists.
            Push(label);
        }
        else if (mTitleItems[mTitleItems.Count - 1].Label.text != label)
        {
            TweenAlpha tween = mTitleItems[mTitleItems.Count - 1].LabelAlphaTween;

            tween.PlayReverse();

            mAlphaFinishedTargetTween = tween;
            mAlphaFinishedTargetLabel = label;

            // The callback is bound by method name, so renaming AlphaFinished breaks the text
            // swap.
            EventDelegate del = new EventDelegate(this, "AlphaFinished");

            tween.onFinished.Add(del);
        }
    }

    void ClearAllLocal()
    {
        for (int i = 0; i < mTitleItems.Count; i++)
        {
            Destroy(mTitleItems[i].gameObject);
        }

        mTitleItems.Clear();
    }

    /// <summary>
    /// Removes all titles from the TitleBar
    /// </summary>
    public static void ClearAll()
    {
        if (_instance == null)
        {
            _cachedText.Clear();
            return;
        }

        _instance.ClearAllLocal();
    }

    void AlphaFinished()
    {
        // The alpha tween must sit on the label's own GameObject for this lookup to find the
        // label.
        mAlphaFinishedTargetTween.gameObject.GetComponent<UILabel>().text = mAlphaFinishedTargetLabel;
        // Clearing before PlayForward stops the callback from firing again when the fade-in
        // finishes.
        mAlphaFinishedTargetTween.onFinished.Clear();
        mAlphaFinishedTargetTween.PlayForward();
    }


    /// <summary>
    /// Sets the title text. Useful for states with static title.
    /// </summary>
    /// <param name="label">The title string</param>
    public static void SetText(string label, string label2 = null, bool animatedAlpha = false)
    {
        // Any cached titles are dropped first, in both branches; label2 is added only when it is
        // non-empty.
        _cachedText.Clear();
        if (_instance == null)
        {
            _cachedText.Add(label);
            if (!string.IsNullOrEmpty(label2))
            {
                _cachedText.Add(label2);
            }
            return;
        }

        _instance.ClearAllLocal();
        _instance.PushLocal(label);

        if (!string.IsNullOrEmpty(label2))
        {
            _instance.PushLocal(label2);
        }
    }

    public static void Hide()
    {
        // Hide and Show add a fresh tween component on each call and activate it at once.
        StandardTweenSlideOutToLeft anim = _instance.gameObject.AddComponent<StandardTweenSlideOutToLeft>();
        anim.removeOnActivate = true;
        anim.Activate();
    }

    public static void Show()
    {
        // Restores the position saved in DoAwake before the slide-in is added.
        _instance.gameObject.transform.localPosition = _instance.startPosition;
        StandardTweenSlideInFromLeft anim = _instance.gameObject.AddComponent<StandardTweenSlideInFromLeft>();
        anim.removeOnActivate = true;
        anim.Activate();
    }
}
