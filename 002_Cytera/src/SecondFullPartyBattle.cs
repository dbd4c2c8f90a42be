/*
 * Gives a reminder after a few player turns. Execute speaks two bubbles, then registers a turn
 * listener. Each player turn start increments turnCounter, and once it passes TURNS_UNTIL_REMINDER
 * the listener detaches itself and queues DoNextTurn. DoNextTurn blocks input, plays a hoisted
 * bubble and clears the glass pane.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class SecondFullPartyBattle : IQuestScript 
{
	private const int TURNS_UNTIL_REMINDER = 3;
	private int turnCounter;
	public SecondFullPartyBattle() {}

	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		yield return TextFXManager.WaitForBubbleText("OB_FULLPARTY2_1", "rebel_medic01", 2f, 3f);
		TextFXManager.BubbleText("OB_FULLPARTY2_2", "Card_c3po_Tier1", 2f, 3f);

		// Now that orientation is done, activate a hook to coach on the next turn.
		EventHandlerDelegate<StartTurnEvent> TurnHook = new EventHandlerDelegate<StartTurnEvent>(OnNextTurn);
		BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(TurnHook, EventManager.Priority.DEFAULT);
	}
	#endregion

	private bool OnNextTurn(StartTurnEvent evt)
	{
		if (evt.ArmyType() == ArmyType.PLAYER)
		{
			turnCounter++;
			// The test is strictly greater, so with the limit at 3 the reminder comes on the
			// fourth player turn: counts 1, 2 and 3 pass, and 4 triggers it.
			if (turnCounter > TURNS_UNTIL_REMINDER)
			{
				EventHandlerDelegate<StartTurnEvent> TurnHook = new EventHandlerDelegate<StartTurnEvent>(OnNextTurn);
				// This delegate is equal, by C# delegate rules, to the one added in Execute.
				BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(TurnHook);
				
				ServiceLocator.GetService<ICoroutineService>().ProcessWork(DoNextTurn());
			}
		}
		return false;
	}
	IEnumerator DoNextTurn()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this, "OB_FULLPARTY2_3", "Card_c3po_Tier1");
		while(ie.MoveNext())
			yield return ie.Current;
		gpm.GarbageCollect(this);
	}
}
