/*
 * Forces a power demonstration in battle. Execute talks, recharges the first special power of the
 * portrait fetched with index -1, inserts a 7.5 second delay into the battle's activity events,
 * and hoists portrait 0. Clicking that portrait starts AfterHanShoots, which talks again,
 * highlights that portrait's power for four seconds and then clears the glass pane.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;

public class IntroducePowersScript : IQuestScript 
{
	
	public IntroducePowersScript() {}
	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;

		gpm.BlockInput(this);

		yield return TextFXManager.WaitForBubbleText("OB_INTRODUCE_POWERS_1", "Card_c3po_Tier1", 2f, 3f);
		TextFXManager.BubbleText("OB_INTRODUCE_POWERS_2", "Card_HanSolo_Tier01", 2f, 3f);

		gpm.LandOfNo(this, "OB_INTRODUCE_POWERS_LON", "Card_c3po_Tier1");

		// Setup battle for script purposes.
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject portrait = questService.GetAvailablePortrait(-1);
		GameObject card = portrait.GetComponent<PortraitCardHandler>().Card;
		PowerSet set = card.GetComponentInChildren<PowerSet>();
		// The power is recharged here so that it is ready when the portrait is hoisted below.
		set.FirstSpecialPower().RechargePower();

		// Index 1 places the delay second in the activity event list instead of appending it.
		BattleManager.Instance.ActivityScript().activityEvents.Insert(1,new Delay(7.5f));

		gpm.HoistPortrait(this, 0, true, delegate(GameObject go) 
		{ 
			ServiceLocator.GetService<ICoroutineService>().ProcessWork(AfterHanShoots());
		});
	}

	IEnumerator AfterHanShoots()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.GarbageCollect(this);
		yield return TextFXManager.WaitForBubbleText("OB_INTRODUCE_POWERS_3", "Card_HanSolo_Tier01", 1f, 3f);
		yield return TextFXManager.WaitForBubbleText("OB_INTRODUCE_POWERS_4", "Card_c3po_Tier1", 2f, 3f);
		TextFXManager.BubbleText("OB_INTRODUCE_POWERS_5", "Card_c3po_Tier1", 2f, 3f);
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject portrait = questService.GetAvailablePortrait(-1);
		gpm.HighlightPortraitPower(this, portrait, true);
		// The highlight stays up for four seconds before this script's glass-pane state is
		// cleared.
		yield return new WaitForSeconds(4f);
		gpm.GarbageCollect(this);
	}

	#endregion
}
