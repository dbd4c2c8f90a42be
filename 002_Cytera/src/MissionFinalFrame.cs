/*
 * Final screen after all rewards: it shows the mission hint and rebinds the three shared buttons
 * owned by MissionCompleteFrame.Instance. The buttons open the card shop, open the crew screen, or
 * continue through the battle context. It relies on MissionCompleteFrame.Activate having set
 * Instance first.
 */
using UnityEngine;

// This is the frame that we show when we are completely out of rewards
// and only have the buttons for cards, team, and finishing the quest.
public class MissionFinalFrame : MonoBehaviour
{
	public UILabel MissionHintText;
	private PVEBattleContext _battleContext;
	
	public void Activate(PVEBattleContext context)
	{
		_battleContext = context;
		MissionHintText.text = _battleContext.GetHintText();
		
		// All three buttons are re-enabled here because ShowButtons leaves only the right one
		// active.
		MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.SetActive(true);
		MissionCompleteFrame.Instance._CenterButtonAdapter.CreatedObject.SetActive(true);
		MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.SetActive(true);
		
		string buttonText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_BUY_CRATE");
		MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, buttonText);
		MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, buttonText);
		// Each SetHandler here replaces whatever ShowButtons last bound, so the right button no
		// longer advances through rewards.
		MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(GoToStore);
		
		buttonText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_EDIT_TEAM");
		MissionCompleteFrame.Instance._CenterButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, buttonText);
		MissionCompleteFrame.Instance._CenterButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, buttonText);
		MissionCompleteFrame.Instance._CenterButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(GoToTeam);
		
		buttonText = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_CONTINUE");
		MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, buttonText);
		MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, buttonText);
		MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(GoToNextMission);
	}
	
	/// <summary>
	/// Uses the context stored by Activate, so Activate must run before this button can be pressed.
	/// </summary>
	private void GoToNextMission()
	{
		_battleContext.RedirectAfterDialog();
	}

	private void GoToTeam()
	{
		// Queues a change to the crew screen through the event manager rather than changing the UI
		// state directly.
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
	}
	
	private void GoToStore()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.CardShop), false));
	}
}
