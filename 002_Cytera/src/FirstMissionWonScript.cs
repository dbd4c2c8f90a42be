/*
 * Plays the mission-won dialogue: two waited bubbles, a third bubble that is not waited on, and
 * the LandOfNo text. It then hoists and highlights the right-hand completion frame button.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;

public class FirstMissionWonScript : IQuestScript {

	public FirstMissionWonScript () {
	}
	
	//MAIN LINE
	public IEnumerator Execute()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);

		//C3PO: CONGRATS!
		yield return TextFXManager.WaitForBubbleText("OB_1ST_BUY_CRATES_1","Card_c3po_Tier1",1f,3f);
		yield return TextFXManager.WaitForBubbleText("OB_1ST_BUY_CRATES_2","Card_HanSolo_Tier01",1f,3f);
		TextFXManager.BubbleText("OB_1ST_BUY_CRATES_3","Card_c3po_Tier1",1f,5f);
		
		//LAND OF NO
		gpm.LandOfNo(this,"OB_1ST_BUY_CRATES_LON","Card_c3po_Tier1",1f,3f);
		
		//GRAB REWARDS SCREEN
		IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
		GameObject nextButton = questService.GetAvailableWidget("mission_complete_frame_right");

		// The click callback toggles the same widget id that first_mission_won uses as its
		// completion criterion; the lambda's argument is ignored.
		gpm.HoistClickTarget(this,nextButton,true,true,(everyone) => {
			questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_complete_frame_right");
		});
		gpm.HighlightUI(this,nextButton,-80f);
	}
}
