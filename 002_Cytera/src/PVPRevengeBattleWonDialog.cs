/*
 * Dialog shown after a revenge battle is won. Awake creates the prefab from Resources, finds its
 * component and puts it under the dialog parent. Start points the buttons at the bounty shop and
 * the PVP main screen and sets the hint text. SetData fills in the opponent and trophy labels, so
 * it must be called after Awake has set DialogComp.
 */
using System;
using UnityEngine;

public class PVPRevengeBattleWonDialog : BaseStandardDialog
{
	[SerializeField]
	public PVPRevengeBattleWonDialogComponent DialogComp;
	
	private void Awake()
	{
		_prefab = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Dialog/PVP/PVPRevengeBattleWonDialog"));
		// The component is looked up among the new instance's children and kept both as _comp and
		// as the typed DialogComp.
		_comp = _prefab.GetComponentInChildren<PVPRevengeBattleWonDialogComponent>();
		DialogComp = _comp as PVPRevengeBattleWonDialogComponent;
		_prefab.transform.parent = GameManager.DialogManager.DialogParent.transform;
	}

	private void Start ()
	{
		DialogComp.LeftButtonWidget.SetHandler(new GenericClickHandler(HandleBuy));
		DialogComp.RightButtonWidget.SetHandler(new GenericClickHandler(HandleArena));
		DialogComp.TrophyHintLabel.text = GameManager.TextManager.GetText("PVP_BATTLE_REVENGE_WON_TROPHY_HINT");
	}

	public void SetData(BasePVPRewards rewards, string opponentName)
	{
		DialogComp.DefeatedEnemyLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_BATTLE_REVENGE_WON_DEFEATED_LABEL", "OpponentName", opponentName);
		// For example, 12 trophies won shows "12 " followed by the trophy label.
		DialogComp.TrophyAmount.text = rewards.PVPMoneyWon() + " " + GameManager.TextManager.GetText("PVP_BATTLE_ARENA_WON_TROPHY_LABEL");
	}

	private void HandleBuy()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.BountyShop), true));
		CloseDialog(true);
	}
	
	private void HandleArena()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), true));
		CloseDialog(true);
	}

	public override bool HandleBackButton(BackButtonEvent evt)
	{
	    // Back returns true without changing screens or closing the dialog.
	    return true;
	}

}
