/*
 * Runs the mission-complete sequence by moving between a summary frame, a mission rewards frame, a
 * level-up rewards frame and a final frame, with one right-hand button driving each step. Activate
 * stores the context and loads the rewards into the rewards frame. If a level-up transaction
 * exists, it queues it and waits for its server callback before showing the summary; otherwise the
 * summary shows at once. The summary and reward frames call back into ShowButtons through the
 * static Instance, and ShowButtons picks the next step from the remaining reward counts.
 * SwapFrames keeps one frame visible at a time.
 */
using UnityEngine;

// Controles the flow for mission complete which has many frames and a frame
// manager associated with it. This acts as a controller for flow between
// the rewards, summary, and level up screens. These screens are shown as
// needed and controll the display of buttons at the bottom of the frame.
public class MissionCompleteFrame : MonoBehaviour 
{
	public const float TWEEN_TIME = 1;
	
	public MissionSummaryFrame missionSummaryFrame;
	public MissionRewardsFrame missionRewardsFrame;
	public MissionLevelUpFrame missionLevelUpFrame;
	public MissionFinalFrame missionFinalFrame;
	public GameObject buttonContainer;
	public ButtonWidgetAdapter _LeftButtonAdapter;
	public ButtonWidgetAdapter _CenterButtonAdapter;
	public ButtonWidgetAdapter _RightButtonAdapter;
	private PVEBattleContext _battleContext;
	private MissionRewards _missionRewards;
	/// <summary>
	/// This is set in Activate rather than Awake, so the child frames that reach this class through
	/// Instance work only after Activate has run on it.
	/// </summary>
	private static MissionCompleteFrame _instance;
	public static MissionCompleteFrame Instance {
		get {
			return MissionCompleteFrame._instance;
		}
	}
	
	/// <summary>
	/// The frame currently visible. ShowLevelUpFrame and ShowRewardsFrame compare against it to
	/// tell a first click from a repeat click.
	/// </summary>
	private GameObject _showingFrame;
	private GameObject _removingFrame;

	/// <summary>
	/// Lets ShowButtons turn the button container on only the first time it runs.
	/// </summary>
	private bool _seenButtons = false;
	
	    
    /// <summary>
    /// Activate the finish sequence
    /// </summary>
    public void Activate(PVEBattleContext context) 
	{
		MissionCompleteFrame._instance = this;
		_battleContext = context;
		_missionRewards = _battleContext.GetMissionRewards();
		
		// The rewards are filled in before the summary appears, so the rewards count read in
		// ShowButtons already reflects them.
		missionRewardsFrame.SetRewards(_missionRewards.DisplayRewards);

		//Lets check to see if we need to do a levelup transaction
		var levelUpTransaction = GameManager.Player.LevelManager().GetLevelUpTransaction();

        if (levelUpTransaction != null)
        {
			Cytera.Core.GameLog.Log("[MissionComplete] Found LevelUpTransaction! Processing.", "TRANSACTIONS");     
			// The summary waits for this server callback, so the level-up rewards are in place
			// before ShowButtons checks their count.
			levelUpTransaction.OnServerComplete = ProcessLevelUp;
			GameManager.TransactionManager.QueueTransaction(levelUpTransaction);
        }
        else 
        {
    		ShowSummaryFrame();
        }

	}
	
	private void ProcessLevelUp(IPlayerTransaction tran)
	{
		LevelUpRewardsTransaction levelTran = tran as LevelUpRewardsTransaction;
		// If the completed transaction is of another type, the level-up frame gets no rewards
		// here, but the summary is still shown.
		if (levelTran != null)
		{
			Cytera.Core.GameLog.Log("[MissionComplete] Processed LevelUpTransaction.", "TRANSACTIONS");
			missionLevelUpFrame.SetRewards(levelTran.GetRewardableChanges());
		}
		ShowSummaryFrame();	
	}

	public void ShowSummaryFrame()
	{
		buttonContainer.gameObject.SetActive(true);
		missionRewardsFrame.gameObject.SetActive(false);
		missionLevelUpFrame.gameObject.SetActive(false);
		_LeftButtonAdapter.CreatedObject.SetActive(false);
		
		_RightButtonAdapter.CreatedObject.SetActive(false);
		// The container stays hidden until missionSummaryFrame.Activate below leads to
		// ShowButtons, which switches it on the first time.
		buttonContainer.SetActive(false);
		SwapFrames(missionSummaryFrame.gameObject);
		missionSummaryFrame.Activate(_battleContext);
	}
	
	public void ShowButtons()
	{
		if (!_seenButtons)
		{
			_seenButtons = true;
			buttonContainer.SetActive(true);
		}

		// Level-up rewards take priority over mission rewards; the button leads toward the final
		// frame only when neither frame reports rewards. Each branch rebinds the right button's
		// handler, replacing the one set by the previous call.
		if (missionLevelUpFrame.RewardCount() > 0)
		{
			_LeftButtonAdapter.CreatedObject.SetActive(false);
			_CenterButtonAdapter.CreatedObject.SetActive(false);
			
			_RightButtonAdapter.CreatedObject.SetActive(true);
			string btnText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_LEVELUP");
			// Both button states get the same label, so it reads the same whether the button is
			// locked or unlocked.
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, btnText);
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, btnText);		
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(ShowLevelUpFrame);
		}
		else if (missionRewardsFrame.RewardCount() > 0)
		{
			_LeftButtonAdapter.CreatedObject.SetActive(false);
			_CenterButtonAdapter.CreatedObject.SetActive(false);
			
			_RightButtonAdapter.CreatedObject.SetActive(true);
			string btnText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_REWARDS");
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, btnText);
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, btnText);	
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(ShowRewardsFrame);
		}
		else
		{
			_LeftButtonAdapter.CreatedObject.SetActive(false);
			_CenterButtonAdapter.CreatedObject.SetActive(false);
			
			_RightButtonAdapter.CreatedObject.SetActive(true);
			string btnText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_REWARDS_NEXT");
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, btnText);
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, btnText);	
			_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(ToggleRewardsOrShowFinalFrame);
		}
	}
	
	public void ShowLevelUpFrame()
	{
		// handle the click for the level-up frame, or if we're already there, just go through the 
		// normal flow for the level-up frame display
		if (this._showingFrame != this.missionLevelUpFrame.gameObject)
		{
			SwapFrames(this.missionLevelUpFrame.gameObject);
			missionLevelUpFrame.Activate();
		}
		else {
			missionLevelUpFrame.ShowNextRewards();			
		}
	}

	public void ShowRewardsFrame()
	{
		// handle the click for the rewards frame, or if we're already there, just continue like normal
		if (this._showingFrame != this.missionRewardsFrame.gameObject)
		{
			SwapFrames(this.missionRewardsFrame.gameObject);
			missionRewardsFrame.Activate();
		}
		else {
			missionRewardsFrame.ShowNextRewards();
		}
	}
	
	public void ToggleRewardsOrShowFinalFrame()
	{
		// The first press reveals every remaining reward. The next press, once all rewards are
		// showing, switches to the final frame.
		if (!missionRewardsFrame.IsShowingAllRewards()) 
		{
			missionRewardsFrame.ShowAllRewards();
		}
		else
		{
			SwapFrames(missionFinalFrame.gameObject);
			missionFinalFrame.Activate(_battleContext);
		}
	}
	
	private void SwapFrames(GameObject newFrame)
	{
		// The old frame is hidden immediately rather than after a tween. Passing the frame that is
		// already showing hides it and then re-activates it.
		if (null != _showingFrame) {
			_removingFrame = _showingFrame;
			RemoveFrameFinished();
		}

		_showingFrame = newFrame;
		_showingFrame.SetActive(true);
	}
	
	private void RemoveFrameFinished()
	{
		if (null != _removingFrame) {
			_removingFrame.SetActive(false);
		}
	}
}
