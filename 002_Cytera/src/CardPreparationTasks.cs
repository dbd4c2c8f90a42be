/*
 * The three card-preparation tasks that CardPreparationState chains. Each task runs a coroutine on
 * the ICoroutineService that does one step for the card. It then waits a delay read from
 * PlayerPrefs, with separate keys for the player's turn and the AI's, and calls NextTask to start
 * the next task.
 */
using System.Collections;
using Cytera.Core;
using UnityEngine;

public class ChargePowersTask : IExecutableTask
{
    private GameObject _card;

    public ChargePowersTask(TaskManager mgr, GameObject card) : base(mgr)
    {
        _card = card;
    }

    public override void Execute()
    {
        ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DoChargePowers());
    }

    IEnumerator DoChargePowers()
    {
        float delaySecs = 0.1f;
        // The configured charge delay applies only when ChargePowers returns true; otherwise the
        // wait is a fixed 0.1 s.
        if (_card.GetComponent<PowerSet>().ChargePowers())
        {
            ITurnManager TM = BattleManager.Instance.GetTurnManager();

            string key = (TM.IsPlayerTurn() ? "BATTLE_TIMING_CHARGE_DELAY" : "BATTLE_TIMING_CHARGE_DELAY_AI");
            delaySecs = PlayerPrefs.GetFloat(key);
        }

        yield return new WaitForSeconds(delaySecs);
        NextTask();
    }
}

public class CheckOngoingEffectsTask : IExecutableTask
{
    readonly GameObject _card;

    public CheckOngoingEffectsTask(TaskManager mgr, GameObject card) : base(mgr)
    {
        _card = card;
    }

    public override void Execute()
    {
        ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DoCheckOngoing());
    }

    IEnumerator DoCheckOngoing()
    {
        // Delay a bit so the battle doesn't feel too rushed.
        ITurnManager TM = BattleManager.Instance.GetTurnManager();

        string key = (TM.IsPlayerTurn() ? "TIMING_EFFECTS_CHECK_DELAY" : "TIMING_EFFECTS_CHECK_DELAY_AI");
        yield return new WaitForSeconds(PlayerPrefs.GetFloat(key));

        // The card or its EffectSet may be absent; in either case the task still reaches NextTask
        // after one more yield.
        if (_card != null)
        {
            EffectSet effects = _card.GetComponent<EffectSet>();
            if (effects != null)
            {
                effects.CheckOngoingEffects();
            }
        }
        
        yield return null;

        NextTask();
    }
}

public class SignalReadyPowersTask : IExecutableTask
{
    private GameObject _card;

    public SignalReadyPowersTask(TaskManager mgr, GameObject card) : base(mgr)
    {
        _card = card;
    }

    public override void Execute()
    {
        ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DoSignalPowers());
    }

    IEnumerator DoSignalPowers()
    {
        GameLog.Log(string.Format("Signaling ready powers for {0}", CardUtils.GetName(_card)), "POWERS");
        CardUtils.SignalReadyPowers(_card);

        ITurnManager TM = BattleManager.Instance.GetTurnManager();
        string key = (TM.IsPlayerTurn() ? "BATTLE_TIMING_READY_DELAY" : "BATTLE_TIMING_READY_DELAY_AI");
        // PlayerPrefs.GetFloat returns 0 for a missing key, so an unset delay means no wait.
        yield return new WaitForSeconds(PlayerPrefs.GetFloat(key));

        NextTask();
    }
}
