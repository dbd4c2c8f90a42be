/*
 * Walks the player through opening a reward crate and leaving the mission-complete screen as a
 * chain of clicks. Execute blocks input, talks, then hoists and highlights the first reward
 * widget. Its click starts AfterCrateOpens, which hoists the right-hand frame button. That click
 * starts AfterNextButton, which hoists the button again, and clicking it then toggles the quest
 * condition for the rewards frame. Each step first clears the previous step's glass-pane state.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class IntroduceCratesScript : IQuestScript 
{

	public IntroduceCratesScript() {}
	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);

		yield return TextFXManager.WaitForBubbleText("OB_INTRODUCE_CRATES_1", "DO_NOT_USE", 1f, 3f);
		TextFXManager.BubbleText("OB_INTRODUCE_CRATES_2", "Card_c3po_Tier1", 1f, 3f);

		gpm.LandOfNo(this, "OB_INTRODUCE_CRATES_LON1", "Card_c3po_Tier1");

		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		// The id resolves to "__reward0", the first reward widget.
		GameObject createButton = questService.GetAvailableWidget("__reward" + 0);

		gpm.HoistClickTarget(this, createButton, true, true,
			 delegate(GameObject go) 
			 {
				 // Work is handed to the coroutine service because the click callback is a plain
				 // delegate and cannot yield.
				 ServiceLocator.GetService<ICoroutineService>().ProcessWork(AfterCrateOpens());

			 }
		);
		gpm.HighlightUI(this, createButton, -80f);
	}

	#endregion

	IEnumerator AfterCrateOpens()
	{

		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.GarbageCollect(this);
		gpm.BlockInput(this);
		gpm.LandOfNo(this, "OB_INTRODUCE_CRATES_LON2", "Card_c3po_Tier1");

		yield return TextFXManager.WaitForBubbleText("OB_INTRODUCE_CRATES_3", "DO_NOT_USE", 1f, 3f);

		TextFXManager.BubbleText("OB_INTRODUCE_CRATES_4", "Card_c3po_Tier1", 2f, 3f);

		// A little busy-work for clarity's sake.
		yield return new WaitForSeconds(0.5f);
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject nextButton = questService.GetAvailableWidget("mission_complete_frame_right");
		gpm.HoistClickTarget(this, nextButton, true, true, 
			delegate(GameObject go) 
			{
				ServiceLocator.GetService<ICoroutineService>().ProcessWork(AfterNextButton());
			}
		);
		gpm.HighlightUI(this, nextButton, -80f);
	}

	IEnumerator AfterNextButton()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.GarbageCollect(this);
		gpm.BlockInput(this);
		gpm.LandOfNo(this, "OB_INTRODUCE_CRATES_LON3", "Card_c3po_Tier1");
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject nextButton = questService.GetAvailableWidget("mission_complete_frame_right");
		gpm.HoistClickTarget(this, nextButton, true, true, 
			delegate(GameObject go) 
			{
				// The second click on this button completes the quest step instead of starting
				// another coroutine.
				questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, new object[]{"MissionRewardsFrame"});
			}
		);
		gpm.HighlightUI(this, nextButton, -80f);
		yield break;
	}

}
