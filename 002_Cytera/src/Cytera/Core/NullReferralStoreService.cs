/*
 * Referral-store stub that logs calls under INTEGRATION and always reports the store as hidden.
 */
using UnityEngine;


using Cytera.Core;

namespace Cytera.Core
{
	/**
	 * @ingroup ReferralStore
	 */
	public class NullReferralStoreService : IReferralStoreService
	{
		public NullReferralStoreService ()
		{
			
		}
		
		public void ShowReferralStore()
		{
			GameLog.Log("CommonNullService:ShowReferralStore - IReferralStoreService not registered", "INTEGRATION");
		}
		
		public bool IsReferralStoreVisible()
		{
			GameLog.Log("CommonNullService:ShowReferralStore - IsReferralStoreVisible", "INTEGRATION");
			// False because ShowReferralStore never displays anything here.
			return false;
		}
		
		public void ReferralStoreCallback(string message)
		{
			GameLog.Log("NullReferralStoreService::ReferralStoreCallback:" + message, "INTEGRATION");
		}
	}
}
