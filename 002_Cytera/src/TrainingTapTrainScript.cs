/*
 * Onboarding step that blocks input and shows a bubble, then makes the "button_train" widget the
 * only click target. Clicking it raises a WidgetInteraction toggle with that id. The whole step
 * runs on the first MoveNext.
 */
using UnityEngine;
using System.Collections;
using Cytera.Core;
using Cytera.MobileNetwork;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.DataModel.Meta;
using Cytera.Valrevex.Common.SFSObject;
using Cytera.Valrevex.Common.DataModel;
using Cytera.Valrevex.Common.SFSHandlers;
using Cytera.MobileNetwork.HTTPService;
using Cytera.VirtualItemNs;
using Cytera.MobileNetwork.Service;

public class TrainingTapTrainScript : IQuestScript
{
	public IEnumerator Execute()
	{
		GlassPaneManager gpm = GameManager.GlassPaneManager;
		gpm.BlockInput(this);

		TextFXManager.BubbleText("OB_TRAINING_TAP_TRAIN", "Card_c3po_Tier1");
		gpm.LandOfNo(this, "OB_TRAINING_TAP_TRAIN", "Card_c3po_Tier1");
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
		GameObject hanCard = questService.GetAvailableWidget("button_train");
		if (hanCard != null)
		{			
			// Tapping the button toggles WidgetInteraction "button_train" through the quest
			// service, which rechecks every registered quest.
			gpm.HoistClickTarget(this, hanCard, true, true, 
				(go) => { questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "button_train"); }
			);
			gpm.HighlightUI(this, hanCard, -80); 
		}
		else
		{
			// If the button is not registered, the script passes itself to GarbageCollect.
			gpm.GarbageCollect(this);
		}
		yield break;
	}
}
