/*
 * Fills the two shield confirm frames from the shield shop's item list, in list order.
 */
using UnityEngine;
using Cytera.Valrevex.Common;
using System.Collections.Generic;

public class PVPShieldSelectFrame : MonoBehaviour 
{
	public PVPShieldConfirmFrame shieldConfirmFrame1;
	public PVPShieldConfirmFrame shieldConfirmFrame2;
	
	public void DrawScreen() 
	{
		//Get shield set from backed data
		List<StoreItemInstance> itemList = GameManager.Player.StoreManager().GetItems(StoreType.ShieldsShop);
		// Fewer than two items throws, and any items after the second are not shown.
		if(itemList.Count < 2)
			throw new System.ApplicationException("[PVPShieldSelect] Invalid number of shield items available");
		
		//Pass shield set to the frames
		shieldConfirmFrame1.Activate (itemList[0]);
		shieldConfirmFrame2.Activate (itemList[1]);
	}
}
