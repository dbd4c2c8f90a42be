/*
 * Keeps the player's squad going across waves. When a wave starts for this object's army type, it
 * activates the current squad, which must still be alive. On a player continue, it replaces the
 * squad with a fresh clone and activates that clone.
 */
using System;
using Cytera.Core;
using UnityEngine;

public class PlayerSquadManager : MonoBehaviour
{
    private int _clones;
    private ArmyComponent _armyComponent;

    private void Awake()
    {
        // Fetched in Awake, before the handlers are registered, so it is set before either handler
        // can run.
        _armyComponent = gameObject.GetComponentInChildren<ArmyComponent>();

        BattleHelper.BattleEventManager.AddListener<InitializeWaveEvent>(HandleInitializeWave, EventManager.Priority.HIGH);
        BattleHelper.BattleEventManager.AddListener<PlayerContinueEvent>(HandlePlayerContinue, EventManager.Priority.HIGH);
    }

    private void OnDestroy()
    {
        BattleHelper.BattleEventManager.DetachListener<InitializeWaveEvent>(HandleInitializeWave);
        BattleHelper.BattleEventManager.DetachListener<PlayerContinueEvent>(HandlePlayerContinue);
    }

    private bool HandleInitializeWave(InitializeWaveEvent evt)
    {
        if (evt.ArmyType() == ArmyUtils.GetArmyType(this.gameObject) )
        {
            if (!SquadUtils.IsAlive(this._armyComponent.GetCurrentSquad()))
            {
                throw new ApplicationException("[PlayerSquad] No squad to initialize");
            }
            SquadUtils.ActivateWave(this._armyComponent.GetCurrentSquad());
        }

        return false;
    }

    private bool HandlePlayerContinue(PlayerContinueEvent evt)
    {
        // Runs for every PlayerContinueEvent, without an army-type check.
        this.CloneAndResetSquad();
        SquadUtils.ActivateWave(this._armyComponent.GetCurrentSquad());
        return false;
    }

    public void CloneAndResetSquad()
    {
        // The counter goes up first, so clones are named Clone1, Clone2 and so on.
        this._clones++;
        GameObject clone = BattleFactory.CloneSquad(_armyComponent.gameObject, "Clone" + this._clones, _armyComponent.GetCurrentSquad());
        _armyComponent.SetCurrentSquad( clone);
    }
}
