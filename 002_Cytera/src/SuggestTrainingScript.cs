/*
 * Offers training after a mission. Input stays blocked while three bubbles play, with the first
 * two awaited. Both mission-complete frame buttons then get suggestion markers with a voice line
 * each, and input is unblocked so either can be chosen.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class SuggestTrainingScript : IQuestScript 
{
	public SuggestTrainingScript() {}
	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);

		yield return TextFXManager.WaitForBubbleText("OB_SUGGEST_TRAINING_1", "Card_c3po_Tier1", 2f, 3f);
		yield return TextFXManager.WaitForBubbleText("OB_SUGGEST_TRAINING_2", "Card_HanSolo_Tier01", 2f, 3f);
		TextFXManager.BubbleText("OB_SUGGEST_TRAINING_3", "Card_c3po_Tier1", 2, 5);

		// Why not?  We're nice like that.  Perhaps this will train people to watch closer.
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject editButton = questService.GetAvailableWidget("mission_complete_frame_center");
		GameObject nextButton = questService.GetAvailableWidget("mission_complete_frame_right");
		// Both suggestions use the same offset vector, one per button, and nothing in this script
		// calls GarbageCollect to remove them.
		GameManager.GlassPaneManager.SuggestUI(this, editButton, "OB_SUGGEST_TRAINING_C3PO", "Card_c3po_Tier1", new Vector3(-0.4f, 2f, 0f));
		GameManager.GlassPaneManager.SuggestUI(this, nextButton, "OB_SUGGEST_TRAINING_HAN", "Card_HanSolo_Tier01", new Vector3(-0.4f, 2f, 0f));

		gpm.UnblockInput(this);
	}
	#endregion
}
