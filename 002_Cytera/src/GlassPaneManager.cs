using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

/// <summary>
/// The onboarding glass pane: a blocker over the UI that swallows taps while a quest script holds
/// it, with the script's click targets hoisted above it and highlights and suggestions drawn on it.
/// Everything is put there on behalf of an owner script and removed by GarbageCollect for that
/// owner; a tap on the glass itself shows the owner's "land of no" text.
/// </summary>
public class GlassPaneManager : MonoBehaviour
{
    public delegate void ClickCallback(GameObject target);

    private const string GLASS_PANE_PREFAB = "Onboarding/GlassPane";
    private const string SUGGESTION_PREFAB = "Onboarding/OnboardingHighlightSuggestion";

    /// <summary>
    /// Holds the glass pane; onboarding texts are shown in it too, so they sit above the blocker.
    /// </summary>
    public GameObject _UIContainer;

    private GlassPane _pane;
    private bool _paused;
    private readonly List<IQuestScript> _blockers = new List<IQuestScript>();
    private readonly List<PaneItem> _items = new List<PaneItem>();
    private readonly Dictionary<IQuestScript, LandOfNoText> _landOfNo = new Dictionary<IQuestScript, LandOfNoText>();

    /// <summary>
    /// Something on the pane: Remove undoes it.
    /// </summary>
    private class PaneItem
    {
        public IQuestScript Owner;
        public string Key;
        public System.Action Remove;
    }

    private class LandOfNoText
    {
        public string Text;
        public string Portrait;
        public float TypeSecs;
        public float DisplaySecs;
    }

    private void Awake()
    {
        _UIContainer = new GameObject("GlassPaneUI");
        _UIContainer.transform.parent = transform;
        _pane = ((GameObject)Instantiate(Resources.Load(GLASS_PANE_PREFAB))).GetComponent<GlassPane>();
        _pane.transform.parent = _UIContainer.transform;
        _pane.defaultClickReactor.callbacks.Add(HandleGlassClicked);
        UpdateBlocker();
    }

    /// <summary>
    /// While paused (a system dialog needs the screen) the blocker is down.
    /// </summary>
    public void Pause(bool pause)
    {
        _paused = pause;
        UpdateBlocker();
    }

    public void BlockInput(IQuestScript owner)
    {
        if (!_blockers.Contains(owner))
        {
            _blockers.Add(owner);
        }
        UpdateBlocker();
    }

    public void UnblockInput(IQuestScript owner)
    {
        _blockers.Remove(owner);
        UpdateBlocker();
    }

    private void UpdateBlocker()
    {
        _pane.blocker.SetActive(_blockers.Count > 0 && !_paused);
    }

    /// <summary>
    /// Removes all the owner has on the pane, its block and its land of no text.
    /// </summary>
    public void GarbageCollect(IQuestScript owner)
    {
        if (owner == null)
        {
            return;
        }
        foreach (PaneItem item in _items.FindAll(i => i.Owner == owner))
        {
            RemoveItem(item);
        }
        _landOfNo.Remove(owner);
        UnblockInput(owner);
    }

    /// <summary>
    /// Removes everything on the pane, for every owner (a restart).
    /// </summary>
    public void Clear()
    {
        foreach (PaneItem item in _items.ToArray())
        {
            RemoveItem(item);
        }
        _landOfNo.Clear();
        _blockers.Clear();
        UpdateBlocker();
    }

    /// <summary>
    /// Removes the owner's items put there under the key.
    /// </summary>
    public void GarbageCollectItem(IQuestScript owner, string key)
    {
        foreach (PaneItem item in _items.FindAll(i => i.Owner == owner && i.Key == key))
        {
            RemoveItem(item);
        }
    }

    private PaneItem AddItem(IQuestScript owner, string key, System.Action remove)
    {
        PaneItem item = new PaneItem { Owner = owner, Key = key, Remove = remove };
        _items.Add(item);
        return item;
    }

    private void RemoveItem(PaneItem item)
    {
        _items.Remove(item);
        item.Remove();
    }

    /// <summary>
    /// The text shown when the player taps the glass instead of a hoisted target.
    /// </summary>
    public void LandOfNo(IQuestScript owner, string text, string portrait, float typeSecs = 2f, float displaySecs = 3f)
    {
        _landOfNo[owner] = new LandOfNoText { Text = text, Portrait = portrait, TypeSecs = typeSecs, DisplaySecs = displaySecs };
    }

    private void HandleGlassClicked()
    {
        foreach (LandOfNoText text in _landOfNo.Values)
        {
            TextFXManager.BubbleText(text.Text, text.Portrait, text.TypeSecs, text.DisplaySecs);
        }
    }

    // -------------------------------------------
    // Click targets

    /// <summary>
    /// Lifts the target above the glass so it can be tapped. A tap calls onClick and puts the
    /// target back; with collectOnClick it also clears everything the owner has on the pane.
    /// </summary>
    public void HoistClickTarget(IQuestScript owner, GameObject target, bool collectOnClick, bool releaseOnClick, ClickCallback onClick)
    {
        AddClickTarget(owner, target, collectOnClick, releaseOnClick, onClick, true);
    }

    /// <summary>
    /// A UI target is lifted under the pane's hoist root; a 3D target stays where it is.
    /// </summary>
    private void AddClickTarget(IQuestScript owner, GameObject target, bool collectOnClick, bool releaseOnClick, ClickCallback onClick, bool lift)
    {
        if (target == null)
        {
            return;
        }
        Transform oldParent = target.transform.parent;
        if (lift)
        {
            target.transform.parent = _pane.hoistRoot;
        }

        UIEventListener listener = UIEventListener.Get(target);
        PaneItem item = null;
        UIEventListener.VoidDelegate clicked = delegate
        {
            if (releaseOnClick && _items.Contains(item))
            {
                RemoveItem(item);
            }
            if (onClick != null)
            {
                onClick(target);
            }
            if (collectOnClick)
            {
                GarbageCollect(owner);
            }
        };
        listener.onClick += clicked;
        item = AddItem(owner, null, delegate
        {
            listener.onClick -= clicked;
            if (lift && target != null)
            {
                // A target whose screen has gone (a restart) goes with it.
                if (oldParent == null)
                {
                    Destroy(target);
                }
                else
                {
                    target.transform.parent = oldParent;
                }
            }
        });
    }

    /// <summary>
    /// Hoists the battle portrait of the squad slot (-1 for any).
    /// </summary>
    public void HoistPortrait(IQuestScript owner, int slot, bool collectOnClick, ClickCallback onClick)
    {
        GameObject portrait = ServiceLocator.GetService<IQuestService>(true).GetAvailablePortrait(slot);
        HoistClickTarget(owner, portrait, collectOnClick, true, onClick);
    }

    /// <summary>
    /// Lets taps through the glass to a 3D object of the battle, such as an enemy to target.
    /// </summary>
    public void HoistWorldClickTarget(IQuestScript owner, GameObject target, bool collectOnClick)
    {
        AddClickTarget(owner, target, collectOnClick, true, null, false);
    }

    // -------------------------------------------
    // Highlights

    /// <summary>
    /// Puts a highlight over the UI element, at depth z in front of it, moved by offset and sized
    /// by scale.
    /// </summary>
    public void HighlightUI(IQuestScript owner, GameObject target, float z, Vector3 offset = default(Vector3), float scale = 1f)
    {
        if (target == null)
        {
            return;
        }
        Vector3 position = target.transform.position + offset;
        position.z += z / 1000f;
        ShowHighlight(owner, null, position, scale);
    }

    /// <summary>
    /// Puts a highlight over a 3D object of the battle, raised by up and sized by size x scale
    /// pixels.
    /// </summary>
    public void HighlightWorld(IQuestScript owner, GameObject target, float size, Vector3 up, float scale)
    {
        if (target == null)
        {
            return;
        }
        ShowHighlight(owner, null, target.transform.position + up, size * scale / 100f);
    }

    /// <summary>
    /// Highlights the battle's turn indicator, under the key so it can be removed alone.
    /// </summary>
    public void HighlightTurnIndicator(IQuestScript owner, string key)
    {
        if (BattleManager.Instance != null)
        {
            ShowHighlight(owner, key, BattleManager.Instance.PortraitManager.turnIndicator.transform.position, 1f);
        }
    }

    /// <summary>
    /// Highlights the "next" marker of the card that acts next.
    /// </summary>
    public void HighlightNEXTIndicator(IQuestScript owner)
    {
        foreach (NextIndicator indicator in FindObjectsOfType(typeof(NextIndicator)))
        {
            if (indicator.gameObject.activeInHierarchy)
            {
                ShowHighlight(owner, null, indicator.transform.position, 1f);
                return;
            }
        }
    }

    /// <summary>
    /// Highlights the power of a battle portrait. Unless untilCollected, the highlight goes when
    /// the portrait is tapped.
    /// </summary>
    public void HighlightPortraitPower(IQuestScript owner, GameObject portrait, bool untilCollected)
    {
        if (portrait == null)
        {
            return;
        }
        PowerContainerHandler power = portrait.GetComponentInChildren<PowerContainerHandler>();
        Transform at = power != null ? power.transform : portrait.transform;
        PaneItem item = ShowHighlight(owner, null, at.position, 1f);
        if (!untilCollected)
        {
            UIEventListener listener = UIEventListener.Get(portrait);
            UIEventListener.VoidDelegate clicked = null;
            clicked = delegate
            {
                listener.onClick -= clicked;
                if (_items.Contains(item))
                {
                    RemoveItem(item);
                }
            };
            listener.onClick += clicked;
        }
    }

    private PaneItem ShowHighlight(IQuestScript owner, string key, Vector3 position, float scale)
    {
        GameObject highlight = new GameObject("Highlight");
        highlight.transform.parent = _pane.highlightRoot;
        highlight.transform.position = position;
        highlight.transform.localScale = Vector3.one * scale;
        return AddItem(owner, key, delegate { Destroy(highlight); });
    }

    /// <summary>
    /// Points at the UI element with a speaker's portrait and a line of text, placed at offset from
    /// it. Taps still reach the screen.
    /// </summary>
    public void SuggestUI(IQuestScript owner, GameObject target, string textKey, string portrait, Vector3 offset)
    {
        if (target == null)
        {
            return;
        }
        GameObject suggestionObject = (GameObject)Instantiate(Resources.Load(SUGGESTION_PREFAB));
        suggestionObject.transform.parent = _pane.highlightRoot;
        suggestionObject.transform.position = target.transform.position + offset;
        OnboardingHighlightSuggestion suggestion = suggestionObject.GetComponent<OnboardingHighlightSuggestion>();
        suggestion.label.text = GameManager.TextManager.GetText(textKey);
        NGUITextureUtils.ReplaceTexture(suggestion.portrait, new TextureResourceId(portrait, "Portraits"));
        AddItem(owner, null, delegate { Destroy(suggestionObject); });
    }

    /// <summary>
    /// Shows a speech bubble above the glass, so it can be read and tapped while input is blocked,
    /// and waits until it has gone.
    /// </summary>
    public IEnumerator WaitForHoistedBubbleText(IQuestScript owner, string text, string portrait, float typeSecs = 2f, float displaySecs = 3f)
    {
        TextDialogFrame.WaitForBubbleText waiter = TextFXManager.BubbleText(text, portrait, typeSecs, displaySecs);
        while (waiter.frame == null && !waiter.Triggered)
        {
            yield return null;
        }
        if (waiter.frame != null)
        {
            waiter.frame.transform.parent = _pane.hoistRoot;
        }
        while (waiter.MoveNext())
        {
            yield return null;
        }
    }
}
