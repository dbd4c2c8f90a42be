/*
 * Blocks input while two bubbles play in turn and starts a third without waiting. It then clears
 * this script's glass-pane state at once, so the third bubble runs on after cleanup.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class RecommendTrainingScript : IQuestScript 
{
	public RecommendTrainingScript() {}
	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);
		yield return TextFXManager.WaitForBubbleText("OB_RECOMMEND_TRAINING_1", "Card_c3po_Tier1", 2f, 3f);
		yield return TextFXManager.WaitForBubbleText("OB_RECOMMEND_TRAINING_2", "DO_NOT_USE", 2f, 3f);
		TextFXManager.BubbleText("OB_RECOMMEND_TRAINING_3", "Card_c3po_Tier1", 2, 5);
		gpm.GarbageCollect(this);
	}
	#endregion
}
