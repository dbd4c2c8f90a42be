/*
 * Listens to battle power events. Once the player-has-died quest is complete, each power that
 * becomes ready gets its owner's portrait power highlighted, and each power use toggles the
 * power_used widget condition on the quest service.
 */
using Cytera.Core;
using UnityEngine;
using System.Collections;

public class HighlightPowerOnDeath : IQuestScript {
	public HighlightPowerOnDeath () {
	}

	public IEnumerator Execute()
	{
		// Execute only attaches the two handlers and ends at once; nothing here removes them, and
		// only the finalizer below detaches them.
		BattleHelper.BattleEventManager.AddListener<PowerReadyEvent>(HandlePowerReady, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<PowerUsedEvent>(HandlePowerUsed, EventManager.Priority.DEFAULT);
		yield break;
	}
	
	~HighlightPowerOnDeath()
	{
		// also remove listeners on object destruction, just to be safe
		BattleHelper.BattleEventManager.DetachListener<PowerReadyEvent>(HandlePowerReady);
		BattleHelper.BattleEventManager.DetachListener<PowerUsedEvent>(HandlePowerUsed);
	}

	private bool HandlePowerReady(PowerReadyEvent evt)
	{
		// Until the death quest is complete, ready powers are ignored.
		if(!GameManager.Player.QuestManager().IsQuestComplete(GameConstants.QUEST_PLAYER_HAS_DIED))
		{
			return false;
		}

		DollLink doll =  evt.Power().Owner().GetComponent<DollLink>();
		
		// If the owner has no DollLink, or the link has no UI instance, the highlight is skipped.
		if (doll != null && doll.PaperDollUIInstance != null)
		{
			GlassPaneManager gpm = GameManager.GlassPaneManager;
			gpm.HighlightPortraitPower(this, doll.PaperDollUIInstance, false);
		}

		return false;
	}

	private bool HandlePowerUsed(PowerUsedEvent evt)
	{
		IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
		questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "power_used");

		return false;
	}
}
