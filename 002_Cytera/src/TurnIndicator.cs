/*
 * Keeps a turn panel with the acting card's name and a detail line up to date from battle events.
 * Wave start shows the panel and clears it, wave end hides it, and turn, charge, ready, use,
 * action-select and cancel events each rewrite the name or the detail label and its color. The
 * detail label's TweenColor is enabled only on power ready, and most other events disable it so a
 * fixed color can take over. Listeners added in Start are detached in OnDestroy.
 */
using UnityEngine;
using Cytera.Kelowna.Common;

/// <summary>
/// Your basic MonoBehaviour. NOT networked!
/// </summary>
public class TurnIndicator : MonoBehaviour 
{
	public UITable		table;
	public UISprite		background;
	public UILabel		nameLabel;
	public UILabel		detailLabel;

	/// <summary>
	/// Player and enemy colors tint the name; the others tint the detail line or bound the ready
	/// color tween.
	/// </summary>
	public Color		playerColor;
	public Color		enemyColor;
	public Color		actionColor;
	public Color		chargingColor;
	public Color		damageColor;
	public Color		readyStartColor;
	public Color		readyEndColor;

	void Start()
	{
		// Blank labels until the first turn event, even though the panel itself may still be
		// visible.
		ClearLabels();

		BattleHelper.BattleEventManager.AddListener<StartBattleWaveEvent>(OnStartBattleWaveEvent);
		BattleHelper.BattleEventManager.AddListener<EndBattleWaveEvent>(OnEndBattleWaveEvent);
		BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(OnStartTurnEvent);
		BattleHelper.BattleEventManager.AddListener<PowerChargeEvent>(OnPowerChargeEvent);	
		BattleHelper.BattleEventManager.AddListener<PowerReadyEvent>(OnPowerReadyEvent);
		BattleHelper.BattleEventManager.AddListener<PowerUsedEvent>(OnPowerUsedEvent);
		BattleHelper.BattleEventManager.AddListener<ActionSelectEvent>(OnActionSelectEvent);
		BattleHelper.BattleEventManager.AddListener<CancellPowerEvent>(OnPowerCancelledEvent);
	}
	
	void OnDestroy()
	{
		BattleHelper.BattleEventManager.DetachListener<StartBattleWaveEvent>(OnStartBattleWaveEvent);
		BattleHelper.BattleEventManager.DetachListener<EndBattleWaveEvent>(OnEndBattleWaveEvent);
		BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(OnStartTurnEvent);
		BattleHelper.BattleEventManager.DetachListener<PowerChargeEvent>(OnPowerChargeEvent);	
		BattleHelper.BattleEventManager.DetachListener<PowerReadyEvent>(OnPowerReadyEvent);
		BattleHelper.BattleEventManager.DetachListener<PowerUsedEvent>(OnPowerUsedEvent);
		BattleHelper.BattleEventManager.DetachListener<ActionSelectEvent>(OnActionSelectEvent);
		BattleHelper.BattleEventManager.DetachListener<CancellPowerEvent>(OnPowerCancelledEvent);
	}

    private void ClearLabels()
    {
        nameLabel.text = string.Empty;
        detailLabel.text = string.Empty;
    }

    private bool OnStartBattleWaveEvent(StartBattleWaveEvent evt)
    {
        // show table
        background.gameObject.SetActive(true);
        table.gameObject.SetActive(true);
        ClearLabels();
        CancelTween();

        return false;
    }

    private bool OnEndBattleWaveEvent(EndBattleWaveEvent evt)
    {
		// hide table
        background.gameObject.SetActive(false);
        table.gameObject.SetActive(false);
        CancelTween();
		        
        return false;
    }

	bool OnStartTurnEvent(StartTurnEvent evt)
	{
		// The name comes from the turn manager's ready card, not from the event; only the army
		// type is read from the event.
		GameObject go = BattleManager.Instance.GetTurnManager().GetReadyCard().Card;
		string name = CardUtils.GetName(go);
		
		nameLabel.text = name;
		// PLAYER1 turns use playerColor and every other army uses enemyColor.
		nameLabel.color = (evt.ArmyType() == ArmyType.PLAYER1 ? playerColor : enemyColor );
		
		detailLabel.text = string.Empty;
		// Reposition is called after each text change so the table lays out the resized labels
		// again.
		table.Reposition();
		CancelTween();
		
		return false;
	}
	
	bool OnPowerChargeEvent(PowerChargeEvent evt)
	{
		// Shows the power name, a space, then the localized charging text.
		detailLabel.text = System.String.Format("{0} {1}", evt.Power.PowerName, GameManager.TextManager.GetText("BATTLE_CHARGING"));
		detailLabel.color = chargingColor;
		table.Reposition();
		CancelTween();
		
		return false;
	}
	
	bool OnPowerReadyEvent(PowerReadyEvent evt)
	{
		// if it is not the current state
		// it is from an ability used outside of the turn
		if (!BattleManager.Instance.CurrentStateActive()) {
			return false;
		}
		
		// set the power name as power ready
		GameManager.TextManager.SetTokenValue("powerName", evt.Power().PowerName);
		detailLabel.text = GameManager.TextManager.GetText("BATTLE_READY");
		
		// The detail color pulses from readyStartColor to readyEndColor; with no TweenColor the
		// text keeps its current color.
		TweenColor tween = detailLabel.GetComponent<TweenColor>();
		if (tween != null)
		{
			tween.from = readyStartColor;
			tween.to = readyEndColor;
			tween.enabled = true;
		}
		
		return false;
	}
	
	void CancelTween()
	{
		// Disabling stops the tween where it is without resetting the color, so callers set their
		// own color afterwards.
		TweenColor tween = detailLabel.GetComponent<TweenColor>();
		if (tween != null)
		{
			tween.enabled = false;
		}
	}
	                             
	bool OnPowerUsedEvent(PowerUsedEvent evt)
	{
		// The name switches to the power's owner, which may differ from the card whose turn it is.
		nameLabel.text = CardUtils.GetName(evt.Power().Owner());
		GameManager.TextManager.SetTokenValue("powerName", evt.Power().PowerName);
		detailLabel.text = GameManager.TextManager.GetText("BATTLE_USEABILITY");
		detailLabel.color = actionColor;
		table.Reposition();

		return false;
	}
	
	bool OnActionSelectEvent(ActionSelectEvent evt)
	{
		detailLabel.color = actionColor;
		CancelTween();

		// The acting card's army picks the text: PLAYER1 gets the ready-to-attack text and any
		// other army the choose-target text.
		if (CardUtils.GetArmyType(BattleManager.Instance.ActingCard) == ArmyType.PLAYER1)
	    {
	        detailLabel.text = GameManager.TextManager.GetTextByKey("BATTLE_READY_TO_ATTACK");
	    }
	    else
	    {
	        detailLabel.text = GameManager.TextManager.GetTextByKey("BATTLE_CHOOSE_TARGET");
	    }
		return false;
	}
	
	private bool OnPowerCancelledEvent(CancellPowerEvent evt)
	{
		this.detailLabel.text = string.Empty;
		return false;
	}

}
