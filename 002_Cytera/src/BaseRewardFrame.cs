/*
 * Base behaviour for one reward entry. Initialize stores the reward and its parent frame,
 * subscribes to notification updates and marks the frame dirty, and the next Update fills the
 * widgets from the reward. The display goes either through a PartsController, with name, image and
 * tier, or through plain title and sprite or texture widgets. The new-item marker is refreshed
 * after that fill and on each notification update.
 */
using UnityEngine;

public class BaseRewardFrame : MonoBehaviour
{
  public UIPanel FramePanel;
	public CardDisplayController cardDisplayController;
	public UILabel RewardTitle;
	public UISprite RewardSprite;
	public UITexture RewardTexture;
	public GenericButtonHandler ButtonHandler;
	public GameObject NewContainer;
	public UILabel NewLabel;
	public Vector3 StartPosition;
	public Vector3 StartScale;

	/// <summary>
	/// Set by Initialize and cleared by Update, so the widgets are filled once per Initialize call.
	/// </summary>
	public bool dirty;
	public UILabel bonusLabel;
	protected IRewardablePlayerChange _rewardable;
	protected RewardDisplayFrame _parentFrame;

	private void Awake()
	{
		StartPosition = gameObject.transform.localPosition;
		StartScale = gameObject.transform.localScale;
	}
	private void OnDestroy() {
		GameManager.DetachListener<NotifUpdatedEvent>(HandleNotifUpdated);
	}

	public void Initialize(IRewardablePlayerChange rewardable, RewardDisplayFrame parentFrame)
	{
		_rewardable = rewardable;
		_parentFrame = parentFrame;
		GameManager.EventManager.AddListener<NotifUpdatedEvent>(HandleNotifUpdated);
		dirty = true;

		if (bonusLabel != null && !string.IsNullOrEmpty(rewardable.BonusFlag))
		{
			// The key is built from the flag in upper case, so a flag of "xp" gives
			// "BONUS_LABEL_XP".
			bonusLabel.text = GameManager.TextManager.GetText("BONUS_LABEL_" + rewardable.BonusFlag.ToUpper());
		}
	}

	private bool HandleNotifUpdated(NotifUpdatedEvent evt) {
		UpdateNewFlag();
		return false;
	}

	private void Update()
	{
		if (dirty)
		{
			dirty = false;
			if (cardDisplayController is PartsController)
			{
				PartsController pc = (PartsController)cardDisplayController;
				NGUIHelper.OptimizeLabelLayout(pc.nameLabel, _rewardable.Title());
				_rewardable.ApplyToWidget(pc.partImage);
				pc.countLabel.text = string.Empty;
				TierController tc = pc.GetComponent<TierController>();
				if (_rewardable is AddCardChange && tc != null)
				{
					int tier = (_rewardable as AddCardChange).GetCardInstance().TierNum;
					// Both maxTier and tier get the card's own tier, so the display shows the
					// reward at that tier.
					tc.maxTier = tier;
					tc.tier = tier;
				}
				else if (_rewardable is AddPartChange && tc != null)
				{
					int tier = GameManager.DataManager.GetTier((_rewardable as AddPartChange).GetPartsSet().Prototype.tier).tierNum;
					tc.maxTier = tier;
					tc.tier = tier;
				}
			}
			else if (cardDisplayController == null && RewardTitle != null)
			{
				RewardTitle.text = _rewardable.Title();
				// The sprite is used when it is assigned; otherwise the texture is used.
				_rewardable.ApplyToWidget(RewardSprite ? (UIWidget)RewardSprite : (UIWidget)RewardTexture);
			}

			UpdateNewFlag();
		}
	}

	void UpdateNewFlag() {
		if (_rewardable != null && NewContainer != null) {
			// The marker stays visible while the reward is unseen.
			NewContainer.SetActive(!_rewardable.HasSeen());
		}
	}
}
