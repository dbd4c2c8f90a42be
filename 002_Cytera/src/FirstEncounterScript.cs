using Cytera.Core;
using UnityEngine;
using System.Collections;

/// <summary>
/// Scripts the first battle across two player turns, holding the battle until the closing lines
/// have played.
/// </summary>
public class FirstEncounterScript : IQuestScript {

	public FirstEncounterScript () {	
	}
	
	//MAIN LINE
	private GameObject enemy;


	public IEnumerator Execute()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		// Input stays blocked until the glass pane is garbage collected for this owner.
		gpm.BlockInput(this); // BLOCK
		
		//WAIT FOR BATTLE TO START
		yield return new WaitForSeconds(1.5f);

		IQuestService questService = ServiceLocator.GetService<IQuestService>(true);

		//GRAB ENEMY
		while(enemy == null)
		{
			enemy = questService.GetAvailablePaperdoll(-1);
			yield return new WaitForFixedUpdate();
		}

		//ENEMY BUBBLE TEXT
		yield return TextFXManager.WaitForBubbleText("OB_1ST_BATTLE_1","Card_HanSolo_Tier01",2f,4f);

		//HIGHLIGHT YOUR TURN
		gpm.HighlightTurnIndicator(this,"yourTurn");

		//C3PO BUBBLE TEXT
		
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this,"OB_1ST_BATTLE_2","Card_c3po_Tier1",3f,4f);
		// Steps the inner enumerator manually so its yields pass through this coroutine.
		while (ie.MoveNext())
		{
			yield return ie.Current;
		}

		//REMOVE YOUR TURN
		gpm.GarbageCollectItem(this,"yourTurn"); // GARB YOUR TURN BUBBLE

		//LISTEN FOR END TURN

		BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(OnNextTurn, EventManager.Priority.DEFAULT);

		//HL ENEMY, C3PO : CHOOSE ENEMY
		TextFXManager.BubbleText("OB_1ST_BATTLE_3","Card_c3po_Tier1",2f,3f);
	 	HoistStormtrooper(gpm); // HIGHLIGHT ENEMY
		gpm.LandOfNo(this,"OB_1ST_BATTLE_LON","Card_c3po_Tier1",1f,3f);
	}
	
	//NEXT TURN TEXT

	private bool OnNextTurn(StartTurnEvent evt)
	{
		// Only reacts to the BANNER army's turn. Detaching first makes DoNextTurn start only once.
		if (evt.ArmyType() == ArmyType.BANNER)
		{
			BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(OnNextTurn); 		//REMOVE EVENT

			//START NEXT TURN
			ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DoNextTurn());
		}

		return false;
	}

	private IEnumerator DoNextTurn()
	{

		GlassPaneManager gpm = GameManager.GlassPaneManager;
		// Clears this owner's panes from the first turn before blocking input again.
		gpm.GarbageCollect(this);
		gpm.BlockInput(this); // BLOCK

		// ENEMY BUBBLE TEXT
		yield return TextFXManager.WaitForBubbleText("OB_1ST_BATTLE_4","Card_HanSolo_Tier01",1f,3f);

		//HIGHLIGHT YOUR TURN
		gpm.HighlightTurnIndicator(this,"yourTurn");

		//C3PO BUBBLE TEXT
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this,"OB_1ST_BATTLE_5","Card_c3po_Tier1",2f,3f);
		while (ie.MoveNext())
		{
			yield return ie.Current;
		}

		//LISTEN FOR END BANNER
		BattleHelper.BattleEventManager.AddListener<EndBattleWaveEvent>(OnBattleEnd, EventManager.Priority.DEFAULT);
		
		//REMOVE YOUR TURN
		gpm.GarbageCollectItem(this,"yourTurn"); // GARB YOUR TURN BUBBLE
		
		HoistStormtrooper(gpm); // HIGHLIGHT ENEMY
		yield return new WaitForSeconds(1.0f);
		gpm.LandOfNo(this,"OB_1ST_BATTLE_LON","Card_c3po_Tier1",1f,3f);
		
		//HAN WAIT GLASS PANE
		TextFXManager.BubbleText("OB_1ST_BATTLE_6","Card_HanSolo_Tier01",0.5f,3f);

		// A delay of 999999 is inserted at index 1 of the activity events to hold the battle
		// sequence. It is released only when DoBattleEnd marks it COMPLETED.
		delay = new Delay(999999); // forever
		BattleManager.Instance.ActivityScript().activityEvents.Insert(1,delay);
	}

	private Delay delay;

	//BATTLE END TEXT

	private bool OnBattleEnd(EndBattleWaveEvent evt)
	{
		BattleHelper.BattleEventManager.DetachListener<EndBattleWaveEvent>(OnBattleEnd);		//REMOVE EVENT

		ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DoBattleEnd());

		return false;
	}

	private IEnumerator DoBattleEnd()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.GarbageCollect(this);
		
		//GARBAGE HAN WAIT GLASS PANE
		
		yield return TextFXManager.WaitForBubbleText("OB_1ST_BATTLE_7","Card_c3po_Tier1",2f,3f);
		yield return TextFXManager.WaitForBubbleText("OB_1ST_BATTLE_8","Card_HanSolo_Tier01",2f,3f);

		// Uses the delay created in DoNextTurn, so this relies on that turn having run before the
		// wave ended.
		delay.state = ActivityScriptSequencer.SequenceState.COMPLETED;
	}


	private void HoistStormtrooper(GlassPaneManager gpm)
	{
		//HOIST ENEMY
		gpm.HoistWorldClickTarget(this,enemy,true);
	}

	private void HightlightStormtrooper(GlassPaneManager gpm)
	{
		Vector3 up = new Vector3(0,0.25f);
		gpm.HighlightWorld(this,enemy,205f,up,1f);
	}
}
