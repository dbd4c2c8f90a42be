/*
 * Runs a battle tutorial that reacts to battle events. Execute registers four listeners, then
 * plays two introductory bubbles while the blocking field is true. The first player turn with slot
 * 1 ready and the first with slot 0 ready each queue a dialog coroutine that blocks input and
 * waits until blocking clears, so turn hints never overlap the intro. The first ready and the
 * first use of the power with id "wrage" each queue their own dialog. Every handler detaches
 * itself before queuing work.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class IntroduceChewieScript : IQuestScript 
{
	/// <summary>
	/// True from the start of Execute until both intro bubbles have finished; the turn dialogs spin
	/// on it.
	/// </summary>
	private bool blocking;

	public IntroduceChewieScript()
	{
	}
	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		blocking = true;
		EventHandlerDelegate<StartTurnEvent> CheckForFirstChewieTurnHandler = new EventHandlerDelegate<StartTurnEvent>(CheckForFirstChewieTurn);
		EventHandlerDelegate<StartTurnEvent> CheckForFirstHanTurnHandler = new EventHandlerDelegate<StartTurnEvent>(CheckForFirstHanTurn);
		EventHandlerDelegate<PowerReadyEvent> CheckForWookieRageReadyHandler = new EventHandlerDelegate<PowerReadyEvent>(CheckForWookieRageReady);
		EventHandlerDelegate<PowerUsedEvent> CheckForWookieRageUsedHandler = new EventHandlerDelegate<PowerUsedEvent>(CheckForWookieRageUsed);

		// Listeners are added before the intro bubbles, so a turn that starts during them is still
		// caught.
		BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(CheckForFirstChewieTurnHandler, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(CheckForFirstHanTurnHandler, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<PowerReadyEvent>(CheckForWookieRageReadyHandler, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<PowerUsedEvent>(CheckForWookieRageUsedHandler, EventManager.Priority.DEFAULT);

		yield return TextFXManager.WaitForBubbleText("OB_INTRO_CHEWIE_1", "Card_HanSolo_Tier01", 2.0f, 3f, string.Empty, string.Empty, false);
		yield return TextFXManager.WaitForBubbleText("OB_INTRO_CHEWIE_2", "Card_c3po_Tier1", 2.0f, 3f, string.Empty, string.Empty, false);
		blocking = false;
	}

	#endregion

	private bool CheckForFirstChewieTurn(StartTurnEvent evt)
	{
		if (evt.ArmyType() == ArmyType.PLAYER)
		{
			if (BattleManager.Instance.GetReadySlot() == 1)// chewie's slot
			{
				// A new delegate over the same method and instance compares equal, under C#
				// delegate equality, to the one registered in Execute.
				BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(new EventHandlerDelegate<StartTurnEvent>(CheckForFirstChewieTurn));
				ServiceLocator.GetService<ICoroutineService>().ProcessWork(DoChewieTurnDialog());
			}
		}
		return false;
	}

	IEnumerator DoChewieTurnDialog()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		// Clears this script's earlier glass-pane state before blocking input for the new dialog.
		gpm.GarbageCollect(this);
		gpm.BlockInput(this);
		// Yields one frame at a time until Execute has finished the intro bubbles.
		while(blocking)
			yield return null;

		// Steps the nested enumerator by hand and forwards each yielded value, so the outer
		// coroutine waits exactly as the inner one asks.
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this, "OB_INTRO_CHEWIE_CHEWIE_TURN", "chewie");
		while(ie.MoveNext())
			yield return ie.Current;
		gpm.GarbageCollect(this);
	}


	private bool CheckForFirstHanTurn(StartTurnEvent evt)
	{
		if (evt.ArmyType() == ArmyType.PLAYER)
		{
			if (BattleManager.Instance.GetReadySlot() == 0)
			{
				BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(new EventHandlerDelegate<StartTurnEvent>(CheckForFirstHanTurn));
				ServiceLocator.GetService<ICoroutineService>().ProcessWork(DoHanTurnDialog());
			}
		}
		return false;
	}
	IEnumerator DoHanTurnDialog()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.GarbageCollect(this);
		gpm.BlockInput(this);
		while(blocking)
			yield return null;
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this, "OB_INTRO_CHEWIE_HAN_TURN", "Card_HanSolo_Tier01");
		while(ie.MoveNext())
			yield return ie.Current;
		gpm.GarbageCollect(this);
	}


	private bool CheckForWookieRageReady(PowerReadyEvent evt)
	{
		if (evt.Power().GetPowerID() == "wrage")
		{
			BattleHelper.BattleEventManager.DetachListener<PowerReadyEvent>(new EventHandlerDelegate<PowerReadyEvent>(CheckForWookieRageReady));
			ServiceLocator.GetService<ICoroutineService>().ProcessWork(ShowWookieRageReadyDialogue());
		}
		return false;
	}

	IEnumerator ShowWookieRageReadyDialogue()
	{

		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.GarbageCollect(this);
		gpm.BlockInput(this);
		// Only this first bubble is awaited; the call-to-action bubble, the portrait hoist and
		// LandOfNo that follow are set up right away without waiting.
		yield return TextFXManager.WaitForBubbleText("OB_INTRO_CHEWIE_USED_1", "Card_c3po_Tier1", 1.0f, 3f, string.Empty, string.Empty, false);
		TextFXManager.BubbleText("OB_INTRO_CHEWIE_USED_CTA", "Card_c3po_Tier1", 1f, 3f, string.Empty, string.Empty, false);

		// The callback clears this script's glass-pane state once the hoisted portrait reports
		// back.
		gpm.HoistPortrait(this, 1, true, delegate(GameObject go) 
		{
			gpm.GarbageCollect(this);
		});
		gpm.LandOfNo(this, "OB_INTRO_CHEWIE_USED_CTA", "Card_c3po_Tier1");
	}

	private bool CheckForWookieRageUsed(PowerUsedEvent evt)
	{
		if (evt.Power().GetPowerID() == "wrage")
		{
			BattleHelper.BattleEventManager.DetachListener<PowerUsedEvent>(new EventHandlerDelegate<PowerUsedEvent>(CheckForWookieRageUsed));
			ServiceLocator.GetService<ICoroutineService>().ProcessWork(ShowWookieRageUsedDialogue());
		}
		return false;
	}

	IEnumerator ShowWookieRageUsedDialogue()
	{

		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.GarbageCollect(this);
		gpm.BlockInput(this);
		yield return TextFXManager.WaitForBubbleText("OB_INTRO_CHEWIE_COMPLETE_1", "chewie", 1.0f, 3f, string.Empty, string.Empty, false);
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this, "OB_INTRO_CHEWIE_COMPLETE_2", "Card_c3po_Tier1");
		while(ie.MoveNext())
			yield return ie.Current;
		gpm.GarbageCollect(this);
	}

}
