/*
 * Shows battle targeting hints and hides them when targets are acquired or an effect lands. Start
 * takes the portrait manager's battle label and subscribes to the scene change and to battle
 * events; a scene change drops the label and detaches only the battle listeners. targetsCount
 * holds how many targets the player still has to pick, and each selection lowers it and rewrites
 * the hint.
 */
using UnityEngine;
using Cytera.Kelowna.Common;

/// <summary>
/// Text info handles targeting hints and effect texts
/// </summary>
public class TextInfo : MonoBehaviour 
{
	private UILabel textLabel;
	private int targetsCount;

	private void Start()
	{
		// Borrowed from the portrait manager, so BattleManager.Instance must exist when this
		// starts.
		textLabel = BattleManager.Instance.PortraitManager.battleTextLabel;
		GameManager.EventManager.AddListener<SceneChangeEvent>(HandleSceneChange);
		BattleHelper.BattleEventManager.AddListener<EffectAppliedEvent>(HandleEffectApplied);
		BattleHelper.BattleEventManager.AddListener<TargetRequiredEvent>(HandleTargetRequired);
		BattleHelper.BattleEventManager.AddListener<TargetAcquiredEvent>(HandleTargetAcquired);
		BattleHelper.BattleEventManager.AddListener<TargetSelectedEvent>(HandleTargetSelected);
		BattleHelper.BattleEventManager.AddListener<CancellPowerEvent>(OnPowerCancelledEvent);
		
		this.targetsCount = 0;
	}
	
	private bool HandleSceneChange(SceneChangeEvent evt)
	{
		// Clearing the label makes the later null checks skip all hint changes until a new
		// instance starts.
		this.textLabel = null;
		BattleHelper.BattleEventManager.DetachListener<EffectAppliedEvent>(HandleEffectApplied);
		BattleHelper.BattleEventManager.DetachListener<TargetRequiredEvent>(HandleTargetRequired);
		BattleHelper.BattleEventManager.DetachListener<TargetAcquiredEvent>(HandleTargetAcquired);
		BattleHelper.BattleEventManager.DetachListener<TargetSelectedEvent>(HandleTargetSelected);
		BattleHelper.BattleEventManager.DetachListener<CancellPowerEvent>(OnPowerCancelledEvent);

		return false;
	}
	
	// Hide the hint text if we got a effect
	private bool HandleEffectApplied(EffectAppliedEvent evt)
	{
		if (this.textLabel != null)
			this.textLabel.alpha = 0f;

		return false;
	}
	
	//Targeting Required
	private bool HandleTargetRequired(TargetRequiredEvent evt)
	{
		// Only powers owned by PLAYER1 show a hint, so enemy targeting leaves the label as it is.
		if (CardUtils.GetArmyType(evt.Power().Owner()) == ArmyType.PLAYER1)//check to ensure it's a players power
		{
			this.targetsCount = evt.Count();
			ShowTargetsHintText();
		}

		return false;
	}
	
	//Targeting acquired
	private bool HandleTargetAcquired(TargetAcquiredEvent evt)
	{
		this.targetsCount = 0;

		if (this.textLabel != null)
			this.textLabel.alpha = 0f;

		return false;
	}
	
	public bool HandleTargetSelected(TargetSelectedEvent evt)
	{
		if (this.targetsCount > 0)
		{	
			// Counts down without going below zero; with 3 targets required, the first selection
			// shows 2 and the third shows 0.
			this.targetsCount--;
			ShowTargetsHintText();
		}

		return false;
	}
	
	private void ShowTargetsHintText()
	{
		if (this.textLabel != null)
		{
			// The remaining count is put into the NumTargets token of the localized hint, and the
			// label is made fully visible.
			this.textLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("BATTLE_SELECT_TARGETS", "NumTargets", targetsCount.ToString());
			this.textLabel.alpha = 1f;
		}
	}
	
	private bool OnPowerCancelledEvent(CancellPowerEvent evt)
	{
		// Empties the text but leaves the alpha as it was.
		this.textLabel.text = string.Empty;
		return false;
	}

}
