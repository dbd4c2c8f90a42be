/*
 * Plays one awaited bubble and pauses two and a half seconds. It then calls WaitForBubbleText for
 * a second bubble without yielding its result, and ends.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.LaunchPadFramework;
using Cytera.Kelowna.Common;
using Cytera.MobileNetwork;
using Cytera.MobileNetwork.Privetor;
using Cytera.Mobile;


public class PointOutSpecialEventsScript : IQuestScript 
{
	public PointOutSpecialEventsScript() {}
	#region IQuestScript implementation
	public IEnumerator Execute ()
	{
		yield return TextFXManager.WaitForBubbleText("OB_POINT_SPECIAL_MISSIONS_2", "Card_c3po_Tier1", 2f, 5f);
		yield return new WaitForSeconds(2.5f);
		TextFXManager.WaitForBubbleText("OB_POINT_SPECIAL_MISSIONS_3", "Card_c3po_Tier1", 1f, 4f);
		yield break;
	}
	#endregion
}
