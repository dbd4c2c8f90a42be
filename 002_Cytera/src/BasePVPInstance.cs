using BaseLib;

/// <summary>
/// Base for a single arena or revenge run; it holds the league, the rewards and the energy cost
/// that subclasses set in their constructors.
/// </summary>
public abstract class BasePVPInstance : IEnergyDeductor
{
	/// <summary>
	/// Index i here pairs with index i in blueprints, so both arrays must keep the same length and
	/// order.
	/// </summary>
	public static string[] levelScripts = new string[] { "level.PVP.ImperialFleet_1", "level.PVP.Kashyyyk_1", "level.PVP.OrdMantell_1", "level.PVP_TA_1000" };
	private static string[] blueprints = new string[] { "EndlessStarship", "KashyykVillage", "OrdMantell", "TatooineDesert" };

	protected int _energyCost;
	protected PVPCalculatedRewards _pvpRewards;
	protected PVPOpponent _firstOpponent;
	protected LeagueInstance _league;
	protected bool _confirmedShields;

	/// <summary>
	/// Creates a new PVP instance in the league the player is currently in.
	/// </summary>
	public BasePVPInstance()
	{
		// The league is captured once at construction, so a league change during the run does not
		// affect these rewards.
		_league = GameManager.Player.PVPManager().GetCurrentLeague();
		_pvpRewards = new PVPCalculatedRewards(_league);
	}

	/// <summary>
	/// Starts the battle specific to this type of instance.
	/// </summary>
	protected abstract void DoStartBattle();

	/// <summary>
	/// The league the player was in when this instance was created.
	/// </summary>
	public LeagueInstance GetLeague()
	{
		return _league;
	}

	/// <summary>
	/// The first opponent faced in this instance.
	/// </summary>
	public PVPOpponent GetFirstOpponent()
	{
		return _firstOpponent;
	}

	/// <summary>
	/// The calculated rewards of this instance.
	/// </summary>
	public PVPCalculatedRewards GetRewards()
	{
		return _pvpRewards;
	}

	/// <summary>
	/// Picks a random level script and its matching blueprint.
	/// </summary>
	/// <param name="blueprint">The blueprint that belongs to the returned level script.</param>
	/// <returns>The level script to play.</returns>
	public string GetLevel(out string blueprint)
	{
		// Next(n) returns 0 to n-1; with four entries this picks index 0 to 3 and uses it for both
		// arrays.
		int index = GameConstants.RANDOM.Next(levelScripts.Length);
		blueprint = blueprints[index];
		return levelScripts[index];
	}

	/// <summary>
	/// Sets whether the user confirmed giving up their shields.
	/// </summary>
	public void ConfirmShields(bool val)
	{
		_confirmedShields = val;
	}

	private bool CanStartBattle()
	{
		// Both checks run silently here; the dialogs only show when callers invoke them with alert
		// set to true.
		bool canStart = CheckValidSquad(false, null) && GameManager.Player.EnergyManager().CheckEnergy(this, false, null);
		return canStart;
	}

	/// <summary>
	/// Starts the battle if the squad is valid and there is enough energy.
	/// </summary>
	/// <returns>True if the battle was started.</returns>
	public bool StartBattle()
	{
		bool canStart = CanStartBattle();
		if(canStart)
		{
			// The enable transaction is queued before the battle one, so it reaches the
			// transaction queue first.
			if(!GameManager.Player.PVPManager().IsEnabled())
			{
				PVPEnabledTransaction tran = new PVPEnabledTransaction();
				GameManager.TransactionManager.QueueTransaction(tran);
			}
			DoStartBattle();
		}
		return canStart;
	}

	/// <summary>
	/// Checks whether the inventory and the main squad allow a battle.
	/// </summary>
	/// <param name="alert">If true a dialog is shown when the check fails.</param>
	/// <param name="resetState">Called when the dialog completes.</param>
	public bool CheckValidSquad(bool alert = true, OnCompleteDelegate resetState = null)
	{
		// Any overflow of cards or parts blocks the battle before the squad itself is checked.
		if(GameManager.Player.InventoryManager().OverCardLimit > 0 || GameManager.Player.InventoryManager().OverPartLimit > 0)
		{
			if(alert)
			{
				InvalidInventoryCountDialog inventoryDialog = GameManager.DialogManager.ForceDialog<InvalidInventoryCountDialog>(null);
				inventoryDialog.OnComplete = resetState;
			}
			return false;
		}
		// The squad check runs even when alert is false, and its result is returned in both cases.
		SquadCheck check = new SquadCheck(GameManager.Player.SquadManager().GetMainSquad(), -1);
		check.Execute();
		if(!check.IsValid && alert)
		{
			InvalidMissionSquadDialog squadDialog = GameManager.DialogManager.ForceDialog<InvalidMissionSquadDialog>(null);
			squadDialog.OnComplete = resetState;
			squadDialog.SetErrors(check.Errors);
		}
		return check.IsValid;
	}

	/// <summary>
	/// Checks whether the user has no shields left or confirmed giving them up.
	/// </summary>
	/// <param name="alert">If true a warning dialog is shown when shields are active.</param>
	/// <param name="confirmShields">Called when the user starts the battle anyway.</param>
	/// <param name="resetState">Called when the dialog completes.</param>
	public bool CheckShields(bool alert = true, OnCompleteDelegate confirmShields = null, OnCompleteDelegate resetState = null)
	{
		// A prior confirmation skips the shield count; otherwise any remaining shield fails the
		// check.
		bool ok = _confirmedShields || GameManager.Player.PVPManager().ShieldsRemaining() == 0;
		if(!ok && alert)
		{
			ShieldsActiveWarningDialog dialog = GameManager.DialogManager.ForceDialog<ShieldsActiveWarningDialog>(null);
			dialog.OnComplete = resetState;
			dialog.OnStartBattle = confirmShields;
		}
		return ok;
	}

	/// <summary>
	/// The energy this battle costs.
	/// </summary>
	public int EnergyCost()
	{
		return _energyCost;
	}
}
