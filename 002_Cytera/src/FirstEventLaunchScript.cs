/*
 * Runs the event launch prompt. It blocks input, focuses the first event launch, plays a waited
 * bubble and then an unwaited one, shows the LandOfNo text, and hoists ev1010_easy_button so a tap
 * toggles the condition that completes first_mission_view.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;

public class FirstEventLaunchScript : IQuestScript {

	public FirstEventLaunchScript () {
	}
	
	//MAIN LINE
	public IEnumerator Execute()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this); // BLOCK
		
		//FOCUS
		MissionSceneManager.Instance.FocusOnEventLaunch(0);

		//BUBBLE TEXT
		yield return TextFXManager.WaitForBubbleText("OB_1ST_EVENT_LAUNCH_1","Card_c3po_Tier1",2f,3f);
		TextFXManager.BubbleText("OB_1ST_EVENT_LAUNCH_2","Card_c3po_Tier1",2f,5f);
		
		//LAND OF NO
		gpm.LandOfNo(this,"OB_1ST_EVENT_LAUNCH_LON","Card_c3po_Tier1",1f,3f);
		
		//GRAB LAUNCH BUTTON
		IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
		GameObject button = questService.GetAvailableWidget("ev1010_easy_button");
		
		// When the widget is not available, this script's glass pane items are garbage-collected
		// and no click target is set up.
		if (button != null)
		{
			//HIGHLIGHT EVENT LAUNCH
			gpm.HoistClickTarget(this,button,true,true,(everyone) => {
				questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "ev1010_easy_button");
			});
			gpm.HighlightUI(this,button,-80f);
		}
		else 
		{
			gpm.GarbageCollect(this);		//IF THE WIDGET IS NULL YIELD
		}
	}
}
