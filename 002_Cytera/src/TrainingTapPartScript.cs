/*
 * Onboarding step that points the player at the "_part_0" widget in the training frame. If there
 * is no consumable or the card to train is not "han", it toggles the interaction itself and ends,
 * so the quest can move on without a prompt. Otherwise it waits half a second, blocks input and
 * shows a bubble. It then hoists the part widget as the click target.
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

public class TrainingTapPartScript : IQuestScript
{
	public TrainingTapPartScript() 
	{
	} 

	public IEnumerator Execute()
	{
		IQuestService questService = ServiceLocator.GetService<IQuestService>();
        TrainingFrame crewTrainingFrame = CrewSceneManager.Instance.TrainingFrame;     
        CardBasePrototype cardType      = GameManager.DataManager.GetCardBase(crewTrainingFrame.CardToTrain.CardBase);
        // The same toggle that the click would send is raised here, so a quest waiting on this
        // interaction is not left stuck.
        if (crewTrainingFrame.CountConsumables() < 1 || cardType.id != "han")
        {
            questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "_part_0");
            yield break;
        }
		yield return new WaitForSeconds(0.5f);

		GlassPaneManager gpm = GameManager.GlassPaneManager;
		// This script is the owner key for every glass pane call that follows.
		gpm.BlockInput(this);

		TextFXManager.BubbleText("OB_START_TRAINING_1", "Card_c3po_Tier1");
		gpm.LandOfNo(this, "OB_START_TRAINING_1", "Card_c3po_Tier1");

        GameObject partCard = questService.GetAvailableWidget("_part_0");
		if (partCard != null)
		{			
			// The click raises WidgetInteraction "_part_0", which a condition storing that id
			// meets through its id match.
			gpm.HoistClickTarget(this, partCard, true, true, 
				(go) => { questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "_part_0"); }
			);
			gpm.HighlightUI(this, partCard, -120); 
		}
		else
		{
			// With no widget to point at, the script passes itself to GarbageCollect, the call
			// Quest makes for its scripts when a quest completes.
			gpm.GarbageCollect(this);
		}
	}
}
