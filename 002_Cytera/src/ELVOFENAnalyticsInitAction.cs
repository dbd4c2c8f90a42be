using System;
using UnityEngine;
using Cytera.Core;
using Cytera.ELVOFENAnalytics;

public class ELVOFENAnalyticsInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_ELVOFEN_ANALYTICS";

    public ELVOFENAnalyticsInitAction()
    {
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        // A missing key counts as pausable. The network stays off until
        // ELVOFENAnalyticsInitResumeAction turns it back on.
        if (Configure.GetBool("ELVOFEN_ANALYTICS_PAUSABLE", true)) {
            ELVOFENAnalytics.SharedAnalytics.CanUseNetwork = false;
        }
        
        GameObject analyticsPrefabObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ELVOFENAnalytics"));
		GameLog.Log(string.Format("[ELVOFENAnalyticsInitAction] Initializing {0}", analyticsPrefabObject.name), "DEFAULT");
		// Strips the seven-character "(Clone)" suffix Unity adds on Instantiate, so
		// "ELVOFENAnalytics(Clone)" becomes "__ELVOFENAnalytics__".
		analyticsPrefabObject.name = "__" + analyticsPrefabObject.name.Substring(0, analyticsPrefabObject.name.Length - 7) + "__";
		analyticsPrefabObject.transform.parent = GameManager.ServicesNode.transform;
		// Keeps the object alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(analyticsPrefabObject);
			
        CompleteAction();
    }
}
