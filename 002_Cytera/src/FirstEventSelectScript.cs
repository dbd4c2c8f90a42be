/*
 * Blocks input, shows the LandOfNo text, then hoists and highlights event_button_ev1010 so a tap
 * toggles the WidgetInteraction condition that completes first_mission_select. The coroutine ends
 * on its first step without waiting a frame.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;

public class FirstEventSelectScript : IQuestScript {

	public FirstEventSelectScript () {
	}

	//MAIN LINE
	public IEnumerator Execute()
	{
		GlassPaneManager gp = GameManager.GlassPaneManager;
		gp.BlockInput(this); // BLOCK

		gp.LandOfNo(this,"OB_WORLD_SELECT_LON","Card_c3po_Tier1",1f,3f);

		IQuestService questService = ServiceLocator.GetService<IQuestService>(true);

		GameObject missionbutton = questService.GetAvailableWidget("event_button_ev1010");
		
		gp.HoistClickTarget(this,missionbutton,true,true,(everyone) => {
			questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "event_button_ev1010");
		});
		gp.HighlightUI(this,missionbutton,-80f);
		
		yield break;
	}
}
