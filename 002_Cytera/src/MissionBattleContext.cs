/*
 * Runs a mission battle for one MissionOperationInstance. The constructor captures mastery and the
 * optional helper and builds a mission data provider and level script, and DoInitActions
 * subscribes to squad-death and wave events and applies the mission's difficulty as encounter
 * level. Each wave that starts and ends counts one defeated enemy; once the count reaches the
 * mission's opponent limit, end instructions are spliced into the running activity script.
 * Completion goes through the operation's CompleteEvent, whose callback shows the win or lose
 * frame, and RedirectAfterDialog or ReplayBattle then queue the next UI state.
 */
using Cytera.Core;
using UnityEngine;
using System;

public class MissionBattleContext : PVEBattleContext {
    MissionOperationInstance mMissionOperation;
    
    IMissionHelper mMissionHelper;
    BaseCardInstance mHelperCard;
    
    int mEnemiesDefeated;
    int mMissionMastery;
    bool mWaveStarted;
    
    public MissionBattleContext(MissionOperationInstance missionEvent) 
    {
        this.mMissionOperation = missionEvent;
        this.mMissionMastery = missionEvent.GetMasteryLevel();
        this.mMissionHelper = this.mMissionOperation.GetHelper();
        
        // The helper card is read only when the operation has a helper; otherwise mHelperCard
        // stays null.
        if(this.mMissionHelper != null)
        {
            this.mHelperCard = this.mMissionHelper.GetHelperCard();
        }

        this._dataProvider      = new MissionEventBattleData(this.mMissionOperation);
        // The script receives the mastery level along with the operation's level files.
        this._activityScript    = new LoadedLevelScript(this.mMissionOperation.GetLevelFiles(), this.mMissionMastery);
    }

    public override SceneContextId ContextId
    {
        get { return SceneContextId.BattleScene; }
    }

    public override bool ShowLoadingScreenToTheEnd
    {
        get { return true; }
    }


    public override string GetCurrentBlueprintName()
    {
        return this.mMissionOperation.GetBlueprint();
    }

    public virtual string GetMainResourceBundleName()
    {
        MissionChapterPrototype proto = this.mMissionOperation.ParentChapter.Prototype;
        return proto.locationId+"_"+proto.id;
    }

    public override string BreadcrumbParam()
    {
        // Returns an empty string instead of null when no operation is set.
        return (this.mMissionOperation == null)? string.Empty : this.mMissionOperation.Id;
    }

    public override void DoInitActions()
    {
        // sign up for player squad death and do checks of quest.
        BattleHelper.BattleEventManager.AddListener<PlayerSquadDeadEvent>(HandlePlayerSquadDead);
        BattleHelper.BattleEventManager.AddListener<StartBattleWaveEvent>(HandleStartBattleWave);
        // FIRST priority lets the defeat count update before other end-wave listeners run.
        BattleHelper.BattleEventManager.AddListener<EndBattleWaveEvent>(HandleEndBattleWave, EventManager.Priority.FIRST);

        // Runs after Init has reset the encounter level to 0, so this value is the one used to
        // step up prototype squads.
        BattleFactory.SetEncounterLevel(this.mMissionOperation.GetDifficultyEL());
    }

    public override string GetSceneMusic()
    {
        return this.mMissionOperation.SceneMusic;
    }

    public MissionOperationInstance MissionEvent()
    {
        return this.mMissionOperation;
    }

    public override ArmyType FirstPlayer()
    {
        return ArmyType.PLAYER;
    }

    public override TurnType TurnType()
    {
        return GameManager.Instance.turnType;
    }

    public override void SetRandomSeed()
    {
        int seed = UnityEngine.Time.renderedFrameCount;
        UnityEngine.Random.seed = seed;
    }

    public override IMissionHelper GetMissionHelper()
    {
        return this.mMissionHelper;
    }

    public BaseCardInstance GetHelperCard()
    {
        return this.mHelperCard;
    }
    
    public override int GetDefeatedEnemySquadCount()
    {
        return this.mEnemiesDefeated;
    }

    /// <summary>
    /// Prefers the operation's fixed opponent count, then the provider's spawn total, then 0; for
    /// example, NumOpponents 3 returns 3 without asking the provider.
    /// </summary>
    public override int GetTotalEnemySquadCount()
    {
        //-- First off, let's see if the op has a count
        if(this.mMissionOperation.NumOpponents > 0)
        {
            return this.mMissionOperation.NumOpponents;
        }
        
        //-- Yeah, let's go to the data provider!
        if(_dataProvider is IPVEBattleDataProvider) 
        {
            return (_dataProvider as IPVEBattleDataProvider).GetTotalEnemySquads();
        }
        
        //-- I give up.
        return 0;
    }

    public override void DoBattleComplete()
    {
        // The result is handed to CompleteEvent together with OnTransactionComplete as the
        // callback that shows the outcome.
        bool won = BattleManager.Instance.DidPlayerWin();

        // store rewards and progress.
        this.mMissionOperation.CompleteEvent(won, OnTransactionComplete);
    }

    public override string GetMissionName()
    {
        return "mission:" + this.mMissionOperation.Id;
    }

    public override MissionRewards GetMissionRewards()
    {
        return this.mMissionOperation.GetMissionRewards();
    }

    public override string GetMissionText()
    {
        return this.mMissionOperation.GetMissionText();
    }

    public override string GetHintText()
    {
        string hintTag = this.mMissionOperation.GetHintTag();
        // Prefixes the hint with the localized CAPTION_TIP text and a space.
        return GameManager.TextManager.GetText("CAPTION_TIP") + " " + GameManager.HintManager.GetHint(hintTag);
    }

    public override int GetMasteryLevel()
    {
        return this.mMissionOperation.GetMasteryLevel();
    }

    public override void RedirectAfterDialog()
    {
        SceneContext nextContext = null;
        
        // Special chapters return to the same operation's screen whether the battle was won or
        // lost.
        if(this.mMissionOperation.ParentChapter.MissionType == MissionType.Special)
        {
            nextContext = new MissionOperationContext(this.mMissionOperation);
        }
        else
        {
            //-- Regular chapter
            MissionOperationInstance nextOp = (this.mMissionOperation.GetWinState())? this.mMissionOperation.NextMission() : this.mMissionOperation;

            // A lost battle keeps the current operation, so nextOp is null only when a won mission
            // has no next mission.
            if (nextOp != null)
            {
                // advance to next Mission
                nextContext = new MissionOperationContext(nextOp);
            }
            else
            {
                //-- Advance to next chapter
                MissionChapterInstance nextChapter = this.mMissionOperation.ParentChapter.NextChapter();

                // Either way the world select screen opens, for the next chapter's location when
                // there is one and for the current one otherwise.
                if(nextChapter != null)
                {
                    //-- Show World Select screen
                    nextContext =  new MissionWorldSelectContext(nextChapter.ParentLocation);
                }
                else
                {
                    //-- No more chapters in this world
                    nextContext =  new MissionWorldSelectContext(this.mMissionOperation.ParentChapter.ParentLocation);
                }
            }
        }

        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(nextContext, false));
    }

    public override void ReplayBattle()
    {
        // Replay builds a fresh context from the same operation, so the counters and the loaded
        // script start over.
        BaseBattleContext nextContext =  new MissionBattleContext(this.mMissionOperation);
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(nextContext, false));
    }

    private void OnTransactionComplete(IPlayerTransaction tran)
    {
        if(this.mMissionOperation.GetWinState())
        {
            ShowWinDialog();
        }
        else
        {
            // fire checkin event for Quest
            Quest quest = new Quest(GameConstants.QUEST_PLAYER_HAS_DIED);
            // A loss also queues a quest-completion transaction for the player-died quest before
            // the lose frame is shown.
            GameManager.TransactionManager.QueueTransaction(new MarkQuestCompleteTransaction(quest));

            ShowLoseDialog(this.mMissionOperation.Id);
        }
    }

    private bool HandlePlayerSquadDead(PlayerSquadDeadEvent evt)
    {
        // avoid handling result of continue or replay dialog.. would be bad to
        // have a squad instance that was already killed.
        if (this.mMissionOperation.AllowContinue)
        {
            //show MissionContinueDialog or HelperContinueDialog dialog.
            MissionContinueDialog dialog = GameManager.DialogManager.ForceDialog<MissionContinueDialog>();
            dialog.Activate(this);
            dialog.SetMissionEvent(this.mMissionOperation);
            
            // consume the event so it doesn't trigger other events.
            return true;
        }

        // When continues are not allowed, the event is left for other listeners.
        return false;
    }

    private bool HandleStartBattleWave(StartBattleWaveEvent evt)
    {
        // Marks a wave as in progress so HandleEndBattleWave counts only waves that actually
        // started.
        this.mWaveStarted = true;
        return false;
    }

    private bool HandleEndBattleWave(EndBattleWaveEvent evt)
    {
        //-- First we manage the scripted mission ends
        if(this.mWaveStarted)
        {
            //-- First we increment the count
            this.mEnemiesDefeated++;

            //-- Second we see if we need to end the battle
            if(this.mMissionOperation.NumOpponents > 0 && this.mEnemiesDefeated >= this.mMissionOperation.NumOpponents)
            {
                // Scripts with two or fewer events are left unchanged.
                if(this._activityScript.activityEvents.Count > 2)
                {
                    if(this._activityScript.activityEvents[2] is SpawnTreasure)
                    {
                        //-- Index 2 is Spawn Treasure Box
                        //-- Let's put a 1 sec delay and then call End Battle
                        this._activityScript.activityEvents.Insert(3, new EndActivity());
                        // EndActivity is inserted at 3 first and Delay at 3 second, so Delay ends
                        // up before it: [a, b, SpawnTreasure, c] becomes [a, b, SpawnTreasure,
                        // Delay, EndActivity, c].
                        this._activityScript.activityEvents.Insert(3, new Delay(1));
                    }
                    else
                    {
                        //-- Index 2 is not SpawnTreasureBox but EndActivity, because we have 2 instructions in this script
                        this._activityScript.activityEvents.Insert(2, new EndActivity());
                    }
                }
            }
            
            // Reset so that a later end-wave event without a new start is not counted.
            this.mWaveStarted = false;
        }

        return false;
    }
}
