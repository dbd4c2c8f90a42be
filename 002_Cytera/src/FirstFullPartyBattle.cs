/*
 * Plays four hoisted bubble lines in order behind an input block, highlights the NEXT indicator
 * before the third line, then clears this script's glass pane items.
 */
using Cytera.Core;
using UnityEngine;
using System.Collections;

public class FirstFullPartyBattle : IQuestScript {
	public FirstFullPartyBattle () {	
	}
	
	//MAIN LINE
	public IEnumerator Execute()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this); // BLOCK

		//DOC
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this, "OB_FULLPARTY1_1", "gotal02", 2f, 3f);
		// The nested enumerator is stepped by hand and each Current is yielded, so its waits run
		// inside this coroutine and the next line starts only after it finishes.
		while (ie.MoveNext())
		{
			yield return ie.Current;
		}

		//MEDIC
		ie = gpm.WaitForHoistedBubbleText(this, "OB_FULLPARTY1_2", "rebel_medic01", 2f, 3f);
		while (ie.MoveNext())
		{
			yield return ie.Current;
		}
		
		//HL NEXT
		gpm.HighlightNEXTIndicator(this);

		//C3PO
		ie = gpm.WaitForHoistedBubbleText(this, "OB_FULLPARTY1_3", "Card_c3po_Tier1", 2f, 3f);
		while (ie.MoveNext())
		{
			yield return ie.Current;
		}
		
		//MEDIC
		ie = gpm.WaitForHoistedBubbleText(this, "OB_FULLPARTY1_4", "rebel_medic01", 2f, 3f);
		while (ie.MoveNext())
		{
			yield return ie.Current;
		}
		
		//CLEAR SCREEN
		gpm.GarbageCollect(this);
	}
}
