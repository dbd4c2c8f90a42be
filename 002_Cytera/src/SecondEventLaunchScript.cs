/*
 * Guides the second operation launch: blocks input, scrolls the launch list to row 1 and waits a
 * second. It then hoists and highlights the "ev1016_easy_button" widget, whose click toggles the
 * matching quest condition. If a mission button exists it is hoisted too, and clicking it shows
 * two hint bubbles.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class SecondEventLaunchScript : IQuestScript 
{
	public SecondEventLaunchScript() {}

	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);

		// Row indexes start at 0, matching the launch context's row counter, so 1 is the second
		// row.
		MissionSceneManager.Instance.FocusOnEventLaunch(1);

		yield return new WaitForSeconds(1f);

		TextFXManager.BubbleText("OB_2ND_EVENT_LAUNCH_1", "Card_HanSolo_Tier01", 2f, 3f);

		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject button = questService.GetAvailableWidget("ev1016_easy_button");
		gpm.HoistClickTarget(this, button, true, true, 
			delegate(GameObject go) 
			{
				questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, new object[]{"ev1016_easy_button"});
			}
		);
		gpm.HighlightUI(this, button, -80f);

		GameObject missionButton = questService.GetAvailableWidget("mission_button");
		if(missionButton != null)
		{
			gpm.HoistClickTarget(this, missionButton, false, true, 
				delegate(GameObject go) 
				{
					TextFXManager.BubbleText("OB_2ND_EVENT_LAUNCH_WRLD", "Card_c3po_Tier1", 0.25f, 3);
					TextFXManager.BubbleText("OB_2ND_EVENT_LAUNCH_LON", "Card_HanSolo_Tier01", 1f, 3f);
				}
			);
		}

		yield break;
	}
	#endregion
}
