/*
 * Speaks one bubble, then highlights the mission button with a sideways offset for three seconds
 * before clearing its glass-pane state. It never blocks input.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class PointOutNextChapterScript : IQuestScript 
{
	public PointOutNextChapterScript() {}

	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		yield return TextFXManager.WaitForBubbleText("OB_POINT_SPECIAL_MISSIONS_1", "Card_c3po_Tier1", 1f, 3f);

		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject missionButton = questService.GetAvailableWidget("mission_button_devastatorp2");
		gpm.HighlightUI(this, missionButton, 0, new Vector3(-0.68f, 0, 0));

		yield return new WaitForSeconds(3f);
		gpm.GarbageCollect(this);
		yield break;
	}
	#endregion
}
