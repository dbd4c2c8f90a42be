/*
 * Guides the third operation launch: blocks input, scrolls the launch list to row 2 and sets up
 * LandOfNo. After a second it hoists and highlights the "ev1011_easy_button" widget, whose click
 * toggles the matching quest condition. Unlike the second launch script, nothing else is hoisted.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class ThirdEventLaunchScript : IQuestScript 
{
	public ThirdEventLaunchScript() {}

	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);

		MissionSceneManager.Instance.FocusOnEventLaunch(2);
		gpm.LandOfNo(this, "OB_3RD_EVENT_LAUNCH_LON", "Card_HanSolo_Tier01");

		yield return new WaitForSeconds(1f);
		TextFXManager.BubbleText("OB_3RD_EVENT_LAUNCH_1", "Card_HanSolo_Tier01", 2f, 3f);

		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject button = questService.GetAvailableWidget("ev1011_easy_button");
		gpm.HoistClickTarget(this, button, true, true,
			delegate(GameObject go) 
			{
				questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, new object[]{"ev1011_easy_button"});
			}
		);
		gpm.HighlightUI(this, button, -80f);
	}
	#endregion
}
