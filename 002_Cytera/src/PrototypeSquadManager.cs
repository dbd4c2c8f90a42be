/*
 * Supplies squads for its army from an IBattleDataProvider. When a wave starts for this object's
 * army type, it asks the provider for the next squad whenever the current one is missing or dead,
 * then activates the current squad. Init must be called before Start, which throws otherwise and
 * only then registers the wave handler.
 */
using System;
using Cytera.Core;
using UnityEngine;

public class PrototypeSquadManager : MonoBehaviour
{
    private bool _initialized;
    private IBattleDataProvider _dataProvider;
    private ArmyComponent _armyComponent;

    private void Start()
    {
        if (!this._initialized)
        {
            throw new ApplicationException("[PrototypeSquadManager] Not initialized");
        }

        this._armyComponent = gameObject.GetComponentInChildren<ArmyComponent>();
        
        BattleHelper.BattleEventManager.AddListener<InitializeWaveEvent>(HandleInitializeWave, EventManager.Priority.HIGH);
    }

    private void OnDestroy()
    {
        BattleHelper.BattleEventManager.DetachListener<InitializeWaveEvent>(HandleInitializeWave);
    }

    public void Init(IBattleDataProvider dataProvider)
    {
        this._initialized = true;
        this._dataProvider = dataProvider;
    }

    private bool HandleInitializeWave(InitializeWaveEvent evt)
    {
        if (evt.ArmyType() == ArmyUtils.GetArmyType(this.gameObject))
        {
            if ((this._armyComponent.GetCurrentSquad() == null) || !SquadUtils.IsAlive(this._armyComponent.GetCurrentSquad()))
            {
                // The event's squad tag is passed to the provider unchanged.
                GameObject squad = this._dataProvider.AdvanceSquad(evt.SquadTag());
                this._armyComponent.SetCurrentSquad( squad);
            }

            SquadUtils.ActivateWave(this._armyComponent.GetCurrentSquad());
        }

        return false;
    }
}
