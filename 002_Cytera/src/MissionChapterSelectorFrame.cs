/*
 * Shows one mission chapter as a selectable tile, in either its locked or unlocked layout. The
 * parent MissionLocationOuterFrame assigns missionChapter and _ParentFrame before Start runs;
 * Start fills the labels once and then calls UpdateView. UpdateView starts a countdown. While the
 * chapter is locked it counts to the start date and ends in OnTimerStart, which redraws the tile
 * and rebuilds the parent's chapters. While it is unlocked it counts to the end date and ends in
 * OnTimerComplete, which destroys this tile and rebuilds the parent. Clicking an unlocked tile
 * queues a switch to the operation screen.
 */
using System;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using UnityEngine;

public class MissionChapterSelectorFrame : MonoBehaviour
{
	public UILabel UnlockNameLabel;
	public UILabel LockNameLabel;
	public UILabel DescriptionLabel;
	public UILabel LockTextLabel;
	public GameObject LockContainer;
	public GameObject UnlockContainer;
	public AudioClipMap UnlockAudioClipMapTemplate;
	public AudioClipMap LockAudioClipMapTemplate;
	public GenericButtonHandler ButtonHandler;
	public AvailableForQuests QuestAvailableComp;
	public MissionChapterInstance missionChapter;
	public UISprite _CompleteMedalBronze;
	public UISprite _CompleteMedalSilver;
	public UISprite _CompleteMedalGold;
	public Color _LockedTitleColor;
	public Color _UnlockedTitleColor;
	public Renderer _ThumbnailTexture;
	public UISprite _ThumbnailStreak;
	public CountdownTimerAdapter _TimerAdapter;

	public MissionLocationOuterFrame _ParentFrame;

	void OnEnable()
	{
	}

	void Start()
	{
		// Start throws unless the parent set missionChapter before the first frame, because every
		// other method uses it without a null check.
		if (missionChapter == null)
		{
			throw new ApplicationException("No chapter specified in MissionChapterSelectorFrame");
		}

		SetupChapter();

		UpdateView();
	}

	public void UpdateView()
	{
		if (missionChapter.IsLocked())
		{
			LockContainer.SetActive(true);
			UnlockContainer.SetActive(false);
			// The button's click sound is swapped to match the locked or unlocked state.
			ButtonHandler.GetComponent<UIPlayAudioClipMap>().clipMap = LockAudioClipMapTemplate;

			LockTextLabel.text = missionChapter.LockText();
			InitializeTimer(TimerTriggerCounter.StartDate, OnTimerStart);
			SetTimerComingSoon(true);
			missionChapter.ThumbnailRenderer = _ThumbnailTexture;
			LockNameLabel.color = _LockedTitleColor;
		}
		else
		{
			LockContainer.SetActive(false);
			UnlockContainer.SetActive(true);
			ButtonHandler.GetComponent<UIPlayAudioClipMap>().clipMap = UnlockAudioClipMapTemplate;

			UnlockNameLabel.color = _UnlockedTitleColor;
			InitializeTimer(TimerTriggerCounter.EndDate, OnTimerComplete);
			SetTimerComingSoon(false);
			// A frame with a thumbnail renderer shows the thumbnail instead of medals. Without
			// one, the medals show the chapter's lowest mastery.
			if (_ThumbnailTexture != null)
			{
				missionChapter.ThumbnailRenderer = _ThumbnailTexture;
				HideMedals();
			}
			else
			{
				ShowMedals();
			}
		}
	}

	private void SetTimerComingSoon(bool state)
	{
		if (_TimerAdapter != null)
		{
			_TimerAdapter.SetComingSoon(state);
		}
	}

	private enum TimerTriggerCounter
	{
		StartDate,
		EndDate
	}

	private void InitializeTimer(TimerTriggerCounter trigger, OnCompleteDelegate onComplete)
	{
		// A missing condition checker counts as zero seconds left, which takes the hide-timer
		// branch below.
		long secsUntil = missionChapter._conditionChecker == null
			? 0
			: (trigger == TimerTriggerCounter.StartDate)
				? missionChapter._conditionChecker.GetSecondsUntilStartRemaining()
				: missionChapter._conditionChecker.GetSecondsUntilEndRemaining();

		if (_TimerAdapter != null)
		{
			if (secsUntil > 0)
			{
				_TimerAdapter.OnComplete = onComplete;
				// The target is an absolute server time plus one extra second. For example, 60
				// seconds left at server time 1000 sets the timer to 1061.
				_TimerAdapter.SetTimer(NetworkUtils.Instance.ServerTimeSeconds + secsUntil + 1);
				/* Turn off the red streak at the bottom of the thumbnail if this is not for showing when soon to finish */
				if (_ThumbnailStreak != null)
				{
					_ThumbnailStreak.gameObject.SetActive(trigger == TimerTriggerCounter.EndDate);
				}
			}
			else
			{
				// With no time left, or no checker, the timer and streak are hidden and no
				// completion callback is assigned.
				_TimerAdapter.gameObject.SetActive(false);
				if (_ThumbnailStreak != null)
				{
					_ThumbnailStreak.gameObject.SetActive(false);
				}
			}
		}
	}

	public void OnTimerStart()
	{
		UpdateView();
		_ParentFrame.SetupLocation();
	}

	public void OnTimerComplete()
	{
		// The tile removes itself once the chapter ends, and SetupLocation then destroys and
		// recreates all of the parent's chapter tiles.
		Destroy(gameObject);
		_ParentFrame.SetupLocation();
	}

	private void HideMedals()
	{
		_CompleteMedalBronze.gameObject.SetActive(false);
		_CompleteMedalSilver.gameObject.SetActive(false);
		_CompleteMedalGold.gameObject.SetActive(false);
	}

	private void ShowMedals()
	{
		// All three medals are cleared first so at most one shows. A mastery value other than
		// Easy, Medium or Hard leaves none visible.
		HideMedals();

		int minMastery = missionChapter.GetMinMastery();
		switch (minMastery)
		{
			case (int) MissionOperationInstance.DifficultyEnum.Easy:
				_CompleteMedalBronze.gameObject.SetActive(true);
				break;
			case (int) MissionOperationInstance.DifficultyEnum.Medium:
				_CompleteMedalSilver.gameObject.SetActive(true);
				break;
			case (int) MissionOperationInstance.DifficultyEnum.Hard:
				_CompleteMedalGold.gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}

	private void SetupChapter()
	{
		UnlockNameLabel.text = missionChapter.Title;
		LockNameLabel.text = missionChapter.Title;
		DescriptionLabel.text = string.Empty;
		// The quest-notification key is unique per chapter; for example, Id 7 gives
		// mission_button_7.
		QuestAvailableComp.uniqueId = "mission_button_" + missionChapter.Id;
		QuestAvailableComp.ForceNotification();

		ButtonHandler.ClickHandler = HandleButtonClick;
	}

	private void HandleButtonClick()
	{
		if (!missionChapter.IsLocked())
		{
			// Opens the operation screen at the chapter's next operation by progress. Clicks on
			// locked chapters do nothing.
			SceneContext context = new MissionOperationContext(missionChapter.GetNextByProgress());

			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(context));
		}
	}
}
