using UnityEngine;

/// <summary>
/// Shows one item's detail view over the screen until the player taps it away. OnRewardShown and
/// OnRewardHidden let the owner hide and restore what lies underneath.
/// </summary>
public class HighlightedRewardFrame : MonoBehaviour
{
    public GameObject rewardContainer;

    public OnCompleteDelegate OnRewardShown;
    public OnCompleteDelegate OnRewardHidden;

    private GameObject _reward;

    /// <summary>
    /// Takes over the detail object: it becomes a child of the container and is destroyed when hidden.
    /// A detail already shown is replaced.
    /// </summary>
    public void Activate(GameObject reward)
    {
        if (_reward != null)
        {
            Destroy(_reward);
        }
        _reward = reward;

        Transform rewardTransform = reward.transform;
        rewardTransform.parent = rewardContainer.transform;
        rewardTransform.localPosition = Vector3.zero;
        rewardTransform.localScale = Vector3.one;
        reward.layer = rewardContainer.layer;

        gameObject.SetActive(true);
        if (OnRewardShown != null)
        {
            OnRewardShown();
        }
    }

    private void OnClick()
    {
        HideReward();
    }

    public void HideReward()
    {
        if (_reward != null)
        {
            Destroy(_reward);
            _reward = null;
        }
        gameObject.SetActive(false);
        if (OnRewardHidden != null)
        {
            OnRewardHidden();
        }
    }
}
