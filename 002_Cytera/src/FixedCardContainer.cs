using UnityEngine;

/// <summary>
/// One slot of a card grid, holding at most one card. An empty slot shows its labels; while its card
/// is dragged away, a faded copy of the card stands in it.
/// </summary>
public class FixedCardContainer : MonoBehaviour
{
    public UILabel EmptyCardLabel;
    public UILabel EmptyCardOrderLabel;
    public UISprite FadeSprite;
    public Transform FilledCardContainer;

    private GameObject _card;

    /// <summary>
    /// With a slot of 0 or more, puts a new instance of prefab in the slot, or empties it for a null
    /// prefab, and returns the card. The slot and its card are named after the slot number, e.g. slot
    /// 2 gives "00000002", since the frames read the slot back from the first eight characters.
    /// Slot -1 with dragging set leaves the slot's card and shows a faded copy of the given card in
    /// the slot instead, returning the copy.
    /// </summary>
    public GameObject ManageInstance(GameObject prefab, int slot, bool dragging = false)
    {
        FilledCardContainer.DestroyAllChildren();
        if (dragging)
        {
            GameObject copy = NGUITools.AddChild(FilledCardContainer.gameObject, prefab);
            copy.name = prefab.name;
            FadeSprite.gameObject.SetActive(true);
            return copy;
        }

        FadeSprite.gameObject.SetActive(false);
        if (_card != null)
        {
            // Detached at once, since Destroy only takes effect at the end of the frame.
            _card.transform.parent = null;
            Destroy(_card);
        }

        name = string.Format("{0:D8}", slot);
        _card = null;
        if (prefab != null)
        {
            _card = NGUITools.AddChild(gameObject, prefab);
            _card.name = string.Format("{0:D8}_{1}", slot, prefab.name);
        }
        EmptyCardLabel.gameObject.SetActive(_card == null);
        EmptyCardOrderLabel.gameObject.SetActive(_card == null);
        return _card;
    }
}
