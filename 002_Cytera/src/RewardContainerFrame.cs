/*
 * Wraps a reward frame behind a tappable cover. Initialize moves the reward frame into a hidden
 * inner container and places a cover prefab, named by the reward, in the outer container. The
 * first click plays the cover's tap animation, reveals the inner container and fades the reward
 * panel in. When the tap animation calls back, the outer container with the cover is hidden, and
 * later clicks do nothing.
 */
using UnityEngine;

public class RewardContainerFrame : MonoBehaviour
{
	public GameObject OuterContainer;
	public GameObject RewardContainer;

	public UIPanel FramePanel;
	public GenericButtonHandler ButtonHandler;

	private LoopDropTreasureComponent treasureComponent;
	public float TransitionPeriod = 1.0f;

	public Vector3 StartPosition;
	public Vector3 StartScale;

	protected BaseRewardFrame _rewardFrame;
	protected RewardDisplayFrame _parentFrame;

	private bool _showingReward;

	private void Awake()
	{
		StartPosition = gameObject.transform.localPosition;
		StartScale = gameObject.transform.localScale;
	}

	public void Initialize(BaseRewardFrame rewardFrame, IRewardablePlayerChange rewardable, RewardDisplayFrame parentFrame)
	{
		_rewardFrame = rewardFrame;
		_parentFrame = parentFrame;
		_showingReward = false;

		GameObject rewardObject = rewardFrame.gameObject;
		// Reparenting and then resetting position and scale centres the reward frame in the
		// container at unit scale.
		rewardObject.transform.parent = RewardContainer.transform;
		rewardObject.transform.localPosition = Vector3.zero;
		rewardObject.transform.localScale = Vector3.one;

		OuterContainer.SetActive(true);
		RewardContainer.SetActive(false);

		string coverPrefabName = rewardable.CoverPrefabName();
		treasureComponent = ((GameObject)GameObject.Instantiate(Resources.Load(coverPrefabName))).GetComponent<LoopDropTreasureComponent>();
		treasureComponent.gameObject.layer = rewardFrame.gameObject.layer;
		treasureComponent.gameObject.transform.parent = OuterContainer.transform;
		// The cover root gets the reward frame's layer and sits 25 units above the container
		// origin.
		treasureComponent.gameObject.transform.localPosition = new Vector3(0.0f, 25.0f, 0.0f);
		ButtonHandler.ClickHandler = ShowReward;
	}

	public void ShowReward()
	{
		if (_showingReward == false)
		{
			_showingReward = true;
			treasureComponent.Tap(TransitionPeriod, HideReward);
			RewardContainer.SetActive(true);
			_rewardFrame.FramePanel.alpha = 0;
			TweenAlpha alpha = TweenAlpha.Begin(_rewardFrame.FramePanel.gameObject, TransitionPeriod, 1.0f);
			// With a TransitionPeriod of 1.0, the fade starts after 0.5 s and finishes at 1.5 s.
			alpha.delay = TransitionPeriod / 2.0f;
			alpha.method = UITweener.Method.EaseOut;
			collider.enabled = false;
		}
	}

	void HideReward()
	{
		OuterContainer.SetActive(false);
	}

	public bool ShowingReward()
	{
		return _showingReward;
	}
}
