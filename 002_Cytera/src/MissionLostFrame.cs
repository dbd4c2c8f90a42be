/*
 * Loss screen: it fills the mission and hint texts from the battle context and binds its own three
 * buttons to the card shop, the crew screen and a mission replay. Unlike the win flow, it owns its
 * button adapters and does not go through MissionCompleteFrame.
 */
using UnityEngine;
using System.Collections;

// This is the final screen that as shown to the player when
// they lost the battle. It has the button and the total rewards
// but does not have all of the rewards.
public class MissionLostFrame: MonoBehaviour 
{
	public UIPanel FramePanel;
	public UILabel MissionText1;
	public UILabel MissionText2;
	public ButtonWidgetAdapter _LeftButtonAdapter;
	public ButtonWidgetAdapter _CenterButtonAdapter;
	public ButtonWidgetAdapter _RightButtonAdapter;
	public UILabel XPAmountLabel;
	public UILabel CreditsAmountLabel;
	public UIGrid CardRewardGrid;
	private PVEBattleContext _battleContext;
	
	public void Activate(PVEBattleContext context)
	{
		_battleContext = context;
		MissionText1.text = _battleContext.GetMissionText();
		MissionText2.text = _battleContext.GetHintText();
		
		// All three buttons are shown, and every label is set for both the locked and the unlocked
		// state.
		_LeftButtonAdapter.CreatedObject.SetActive(true);
		_CenterButtonAdapter.CreatedObject.SetActive(true);
		_RightButtonAdapter.CreatedObject.SetActive(true);
		
		string buttonText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_BUY_CRATE");
		_LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, buttonText);
		_LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, buttonText);
		_LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(GoToCrates);
		
		buttonText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_EDIT_TEAM");
		_CenterButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, buttonText);
		_CenterButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, buttonText);
		_CenterButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(GoToTeam);

		buttonText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_REPLAY_MISSION");
		_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, buttonText);
		_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, buttonText);	
		// The replay handler is named GoToNextMission, but it queues a replay of the same mission
		// before redirecting.
		_RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(GoToNextMission);
	}

	private void GoToNextMission()
	{
        // Queue the replay mission transaction.
        MissionReplayATransaction mrt = new MissionReplayATransaction(_battleContext._missionId);

        // The replay transaction is queued with the mission id from the context before
        // RedirectAfterDialog is called, so it is already in the transaction queue when the
        // redirect starts.
        GameManager.TransactionManager.QueueTransaction(mrt);

		_battleContext.RedirectAfterDialog();
	}
	
	private void GoToTeam()
	{
		// These are the same state changes the final frame makes for its team and store buttons.
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
	}
	
	private void GoToCrates()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.CardShop), false));
	}
}
