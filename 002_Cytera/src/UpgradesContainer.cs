/*
 * Activate shows or hides the whole container by switching its GameObject's active state.
 */
using UnityEngine;

public class UpgradesContainer : MonoBehaviour
{
    public void Activate(bool doActivate)
    {
        gameObject.SetActive(doActivate);
    }

    /// <summary>
    /// Switches only direct children; deeper descendants keep their own flags.
    /// </summary>
    private void SetChildrenActive(GameObject obj, bool active)
    {
        foreach (Transform child in obj.transform)
        {
            child.gameObject.SetActive(active);
        }
    }

    private void CardClicked(GameObject card)
    {
    }
}
