/*
 * Coaches a battle turn: blocks input, speaks, highlights the NEXT indicator, then marks the power
 * of each living player squad member whose first special power is recharged. It then waits on a
 * hoisted bubble, starts one more bubble and clears its glass-pane state.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;
using System.Collections.Generic;

public class ThirdFullPartyBattle : IQuestScript 
{
	public ThirdFullPartyBattle() {}

	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);

		yield return TextFXManager.WaitForBubbleText("OB_FULLPARTY3_1", "Card_c3po_Tier1", 2f, 3f);

		// Highlight NEXT
		gpm.HighlightNEXTIndicator(this);

		// Highlight portrait powers
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject squad = BattleManager.Instance.GetCurrentSquadFor(ArmyType.PLAYER);
		List<GameObject> members = SquadUtils.GetLivingMembers(squad);
		foreach(GameObject member in members)
		{
			if (CardUtils.FirstSpecialPower(member).IsRecharged())
			{
				int slot = CardUtils.SquadSlot(member);
				// Slot -1 and a missing portrait are both skipped, so members without a squad slot
				// or a visible portrait get no highlight.
				if (slot != -1)
				{
					GameObject portrait = questService.GetAvailablePortrait(slot);
					if (portrait != null)
						gpm.HighlightPortraitPower(this, portrait, false);
				}
			}
		}
		
		IEnumerator ie = gpm.WaitForHoistedBubbleText(this, "OB_FULLPARTY3_2", "DO_NOT_USE");
		while(ie.MoveNext())
			yield return ie.Current;

		TextFXManager.BubbleText("OB_FULLPARTY3_3", "Card_c3po_Tier1", 2f, 3f);
		gpm.GarbageCollect(this);
	}
	#endregion
}
