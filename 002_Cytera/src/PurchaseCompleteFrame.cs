/*
 * Shows the rewards of a finished purchase, optionally after a crate animation. Activate stores
 * the rewards and then does one of two things: it shows them at once, or, when the store has a
 * crate handler, it takes that handler's active crate and hides the Next button. On the crate
 * path, StartCrateAnimations tweens the crate into place, and OnCratePositionTweenFinished plays
 * its animation and opens the reward panel. Update runs a small state machine that shows the
 * button once the animation ends or is skipped, and InitButton moves the state to Done. Rewards
 * appear at most three at a time on the crate's card slots, and each press in Done shows the next
 * group until none remain.
 */
using Cytera.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseCompleteFrame : RewardDisplayFrame
{
    public ButtonWidgetAdapter _NextButtonAdapter;
    /// <summary>
    /// These prefabs are instantiated as scale containers under card slots that have no container
    /// yet; left, center and right match the slot a reward goes to.
    /// </summary>
    public GameObject _RewardCardContainerLeft;
    public GameObject _RewardCardContainerCenter;
    public GameObject _RewardCardContainerRight;

    /// <summary>
    /// Set once Update has nothing more to track; from then on Update returns at once every frame.
    /// </summary>
    private bool _Finished = false;
    private StoreType _storeType;

    /// <summary>
    /// Holds the TweenPosition that moves the crate in; StoreCrateHandler also reparents the active
    /// crate under this object.
    /// </summary>
    public GameObject _crateContainer;
    public AudioClipMap crateOpenAudio;
    /// <summary>
    /// Taken from the store's crate handler in Activate; for the animated path its first child must
    /// carry an Animation.
    /// </summary>
    private GameObject _crateGameObject;
    private CrateAnimationState _crateAnimationState;
    private Animation _crateAnimation;

    /// <summary>
    /// Declaration order matters: HandleCrateAnimationStates compares states with &lt;, so Idle and
    /// AnimationRunning count as "before the animation finished".
    /// </summary>
    private enum CrateAnimationState
    {
        Idle,
        AnimationRunning,
        AnimationFinished,
        Skip,
        Done
    }

    /// <summary>
    /// Entry point for the animated path after Activate. A null crate, a crate with no children, or
    /// a first child without an Animation all lead to Skip. In those cases the reward panel is
    /// still opened when a crate exists, but not when the crate is null.
    /// </summary>
    public void StartCrateAnimations()
    {
        if(_crateGameObject == null || _crateGameObject.transform.childCount == 0 
            || _crateGameObject.transform.GetChild(0).animation == null) 
        {
            _crateAnimationState = CrateAnimationState.Skip;
            if (_crateGameObject != null)
            {
                ActivateRewardPanel();
            }
            return;
        }

        // Stored before the tween so that HandleCrateAnimationStates finds a non-null animation
        // and does not treat it as lost.
        _crateAnimation =_crateGameObject.transform.GetChild(0).animation;
        RunCratePositionTween();
    }

    /// <summary>
    /// Restarts the crate container's position tween from its first frame; playing the crate
    /// animation is left to OnCratePositionTweenFinished. Does nothing when no container is
    /// assigned.
    /// </summary>
    private void RunCratePositionTween()
    {
        if (_crateContainer != null)
        {
            TweenPosition tweenPos = _crateContainer.transform.GetComponent<TweenPosition>();
            Assert.Test(tweenPos,"Missing TweenPosition component in the ItemComponent in the PurchaseConfirmContainer prefab");
            tweenPos.ResetToBeginning();
            tweenPos.enabled = true;
        }
    }

    /// <summary>
    /// Plays the crate animation and queues its open sound when a crate with children and a stored
    /// animation exist; otherwise it falls back to Skip. The reward panel opens in every case.
    /// </summary>
    public void OnCratePositionTweenFinished()
    {
        if (_crateGameObject != null && _crateGameObject.transform.childCount > 0)
        {
            if (_crateAnimation != null)
            {

                _crateAnimation.Play();
                _crateAnimationState = CrateAnimationState.AnimationRunning;
                GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(crateOpenAudio));
            }
            else
            {
                _crateAnimationState = CrateAnimationState.Skip;
            }
        }
        else
        {
            _crateAnimationState = CrateAnimationState.Skip;
        }

        ActivateRewardPanel();
    }


	/// <summary>
	/// With a crate handler present, the button stays hidden and the state starts at Idle with no
	/// animation. If Update runs in that state before StartCrateAnimations stores one,
	/// HandleCrateAnimationStates logs an error and stops tracking. Without a crate handler, the
	/// rewards are shown directly, and Skip makes the next Update show the button.
	/// </summary>
	public void Activate(StoreType storeType, List<IRewardablePlayerChange> rewards)
	{
        _Finished = false;
        _storeType = storeType;
        SetRewards(rewards);
        _Finished = false;

        if(StoreSceneManager.Instance._StoreCrateHandler != null) 
        {
            _crateGameObject = StoreSceneManager.Instance._StoreCrateHandler.ActiveCrateObject;
            _crateAnimation = null;
            _crateAnimationState = CrateAnimationState.Idle;
            SetButtonVisibility(false);
        }
        else
        {
            ShowRewards();
            _crateAnimationState = CrateAnimationState.Skip;
        }
	}

    /// <summary>
    /// Opens the reward panel, places the first group of cards on the crate, starts the delayed
    /// card sound and sets the title and hint bars.
    /// </summary>
    private void ActivateRewardPanel()
    {
        PanelRewards.SetActive(true);
        LinkRewardsToCrate();
        StartCoroutine(PlayCardSound());
        ShowFullscreenText();
	}

    /// <summary>
    /// Takes up to three rewards from the front of _rewards, places them on the crate's card slots
    /// and removes them from the list. Example: with five rewards, the first call fills left,
    /// center and right and leaves two; the next call, from DoneWithRewards, fills left and right
    /// and empties the list. One reward goes to the center, two go to left and right. Nothing
    /// changes when there is no crate, no CrateCardLink or no reward left.
    /// </summary>
    protected void LinkRewardsToCrate(float alphaWaitSecs = 1f)
    {
    	if(_crateGameObject == null)
    	{
            return;
        }

        CrateCardLink link = _crateGameObject.GetComponent<CrateCardLink>();
        if (link != null)
        {
            //Remove chilren
            Transform leftReward = null, rightReward = null, centerReward = null;
            // After a first pass, each slot holds one scale container. Its old cards are destroyed
            // and the container is kept so that later cards reuse it. The left slot's child count
            // decides for all three slots.
            if (link._LeftCardContainer.childCount > 0)
            {
                leftReward = link._LeftCardContainer.GetChild(0);
                centerReward = link._MiddleCardContainer.GetChild(0);
                rightReward = link._RightCardContainer.GetChild(0);
                leftReward.DestroyAllChildren(true);
                centerReward.DestroyAllChildren(true);
                rightReward.DestroyAllChildren(true);
            }
            //Apply new
            int count = _rewards.Count > 3 ? 3 : _rewards.Count;
            if (count == 0) 
            {
                return;
            }
            else if (count == 1)
            {
                LinkReward(_rewards[0], link._MiddleCardContainer, _RewardCardContainerCenter, centerReward, alphaWaitSecs);
            }
            else if (count == 2)
            {
                LinkReward(_rewards[0], link._LeftCardContainer, _RewardCardContainerLeft, leftReward, alphaWaitSecs);
                LinkReward(_rewards[1], link._RightCardContainer, _RewardCardContainerRight, rightReward, alphaWaitSecs);
            }
            else
            {
                LinkReward(_rewards[0], link._LeftCardContainer, _RewardCardContainerLeft, leftReward, alphaWaitSecs);
                LinkReward(_rewards[1], link._MiddleCardContainer, _RewardCardContainerCenter, centerReward, alphaWaitSecs);
                LinkReward(_rewards[2], link._RightCardContainer, _RewardCardContainerRight, rightReward, alphaWaitSecs);
            }

            // Removing only what was linked keeps _rewards.Count equal to the number still
            // waiting, which InitButton and DoneWithRewards read.
            _rewards.RemoveRange(0, count);
        }
    }
    
    /// <summary>
    /// Loads the reward's prefab from Resources under Rewards/, initializes its BaseRewardFrame
    /// with this frame, and schedules the alpha tween. With a reusable parent the card goes into
    /// it. Otherwise a new scale container made from scaleContainerResource is placed under the
    /// slot. If both are null, the card is left unparented.
    /// </summary>
    private void LinkReward(IRewardablePlayerChange reward, Component container, UnityEngine.Object scaleContainerResource, Transform reusableParent, float alphaWaitSecs)
    {
        GameObject ResourceReward = (GameObject)Resources.Load("Rewards/" + reward.PrefabName());
        GameObject TopReward = (GameObject)GameObject.Instantiate(ResourceReward);
        TopReward.name = "Rew" + container.name + "_" + reward.Description();
        BaseRewardFrame rewardScript = TopReward.GetComponentInChildren<BaseRewardFrame>();
        rewardScript.Initialize(reward, this);

        // The flag is true only when no container is reused, so cards placed in reused containers
        // get the extra 0.25 s tween delay.
        StartCoroutine(AttachLabelAlphaTweener(rewardScript, 
                        reusableParent == null,  //if we reuse parent reuse tweener also
                        alphaWaitSecs));

        if (reusableParent != null)
        {
            //Previous parent scale container found. Reuse it!
            TopReward.transform.SetParentWithoutTransforming(reusableParent);
            // The local transform is reset so the card sits at its container's origin at unit
            // scale, whatever the prefab's own values are.
            TopReward.transform.localPosition = Vector3.zero;
            TopReward.transform.localRotation = Quaternion.identity;
            TopReward.transform.localScale = Vector3.one;
        }
        else if (scaleContainerResource != null)
        {
            GameObject scaleContainer = GameObject.Instantiate(scaleContainerResource) as GameObject;
            scaleContainer.transform.parent = container.transform;
            TopReward.transform.parent = scaleContainer.transform;

            TopReward.transform.localPosition = Vector3.zero;
            TopReward.transform.localRotation = Quaternion.identity;
            TopReward.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Waits alphaWaitSecs, then adds and auto-starts a CrateCardAttachAlphaTween on the card. The
    /// Unity null checks skip cards destroyed during the wait, such as cards cleared by a later
    /// LinkRewardsToCrate.
    /// </summary>
    private static System.Collections.IEnumerator AttachLabelAlphaTweener(BaseRewardFrame rewardFrame, bool first, float alphaWaitSecs)
    {
        yield return new WaitForSeconds(alphaWaitSecs);
        if(rewardFrame && rewardFrame.gameObject)
        { 
            CrateCardAttachAlphaTween tweener = rewardFrame.gameObject.AddComponent<CrateCardAttachAlphaTween>();
            if(tweener)
            {
                if(!first)
                {
                    tweener.delaySecs = 0.25f;
                }
                tweener.autoStart = true;
            }
        }
    }

    /// <summary>
    /// Queues the crate link's card sound three seconds after the panel opens; only crates with a
    /// CrateCardLink play it.
    /// </summary>
    private System.Collections.IEnumerator PlayCardSound()
    {
        yield return new WaitForSeconds(3);
        CrateCardLink link = _crateGameObject.GetComponent<CrateCardLink>();
        if (link != null)
        {
            GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(link._CardClipMap));
        }
    }

    private void Update()
    {
        if (_Finished)
        {
            return;
        }

        HandleCrateAnimationStates();
    }

    /// <summary>
    /// Runs every frame until finished. A null animation outside Skip ends tracking, with an error
    /// logged only while in Idle or AnimationRunning. AnimationRunning becomes AnimationFinished
    /// once the clip stops playing. AnimationFinished or Skip shows the button and calls
    /// InitButton, which sets Done so this happens only once. In Done with an animation stored,
    /// nothing further happens; without one, the first check ends tracking silently, because Done
    /// comes after AnimationFinished.
    /// </summary>
    private void HandleCrateAnimationStates()
    {
        if(_crateAnimation == null && _crateAnimationState != CrateAnimationState.Skip) 
        {
            if(_crateAnimationState < CrateAnimationState.AnimationFinished)
            {
                Debug.LogError("PurchaseCompleteFrame: Crate Animation no longer exists! Contexts were switched probably.");
            }
            _Finished = true;
            return;
        }

        if(_crateAnimationState == CrateAnimationState.AnimationRunning && !_crateAnimation.isPlaying)
        {
            _crateAnimationState = CrateAnimationState.AnimationFinished;
        }

        if(_crateAnimationState == CrateAnimationState.AnimationFinished || _crateAnimationState == CrateAnimationState.Skip) 
        {
            SetButtonVisibility(true);
            InitButton(); 
        }
    }

    private void SetButtonVisibility(bool state)
    {
        _NextButtonAdapter.gameObject.SetActive(state);
    }

    /// <summary>
    /// Uses the NEXT text key while rewards remain and the DONE key when the list is empty, and
    /// wires the button to DoneWithRewards. It also sets Done, the only state in which a click is
    /// acted on. Nothing changes when no button adapter is assigned.
    /// </summary>
    private void InitButton()
    {
        if (_NextButtonAdapter != null)
        {
            ButtonWidgetSource button = _NextButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>();
            string text = GameManager.TextManager.GetText(_rewards.Count > 0 ? "STORE_DISPLAY_BUTTON_NEXT" : "STORE_DISPLAY_BUTTON_DONE");
            button.SetText(ButtonType.Lock, text);
            button.SetText(ButtonType.Unlock, text);
            button.SetHandler(DoneWithRewards);

            _crateAnimationState = CrateAnimationState.Done;
        }
    }

	private static void ShowFullscreenText()
	{
		TitleBar.SetText(GameManager.TextManager.GetText("STORE_DISPLAY_TITLE"));
		HintBar.SetText(GameManager.TextManager.GetText("STORE_DISPLAY_HINT"));
	}

    /// <summary>
    /// Ignores clicks before the state is Done. With rewards left, it links the next group with a
    /// shorter 0.1 s fade wait and relabels the button. Otherwise it hides the rewards and switches
    /// to the context the storefront gives for this store type.
    /// </summary>
    public void DoneWithRewards()
    {
        if (_crateAnimationState == CrateAnimationState.Done)
        {
	        if(_rewards.Count > 0) 
	        {
                LinkRewardsToCrate(0.1f);
	            InitButton();
	        }
	        else
	        {
                HideRewards();
                SceneContext nextContext = StoreSceneManager.Instance.StorefrontFrame.GetContextAfterPurchase(_storeType);
                GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(nextContext, false));
            }
        }
    }

    public override bool TapToOpen()
    {
        return false;
    }
}
