/*
 * Blocks input, waits for one bubble, steps through a hoisted bubble by hand, then fires a last
 * bubble without waiting and immediately garbage-collects this script's glass pane items.
 */
using Cytera.Core;
using UnityEngine;
using System.Collections;

public class FirstT21FightScript : IQuestScript {
	
	public FirstT21FightScript () {	
	}
	
	public IEnumerator Execute()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this); // BLOCK

		//T21 SARCASM
		yield return TextFXManager.WaitForBubbleText("OB_FIRST_T21_1","DO_NOT_USE",2f,3f);
		
		//C3PO EXPLATION
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this, "OB_FIRST_T21_2", "Card_c3po_Tier1", 2f, 3f);
		while (ie.MoveNext())
		{
			yield return ie.Current;
		}
		
		//T21 ANGRY
		TextFXManager.BubbleText("OB_FIRST_T21_3","DO_NOT_USE",2f,3f);

		//CLEAR SCREEN
		gpm.GarbageCollect(this);
	}
}
