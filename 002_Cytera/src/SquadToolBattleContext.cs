/*
 * Sets up a test battle from saved squad-tool data. The constructor restores the data, builds the
 * player squad prototype and the enemy squad of a SquadToolBattleData from parallel id, EL and
 * level arrays, and runs the SquadTestLevel script. The saved battle EL becomes the encounter
 * level, and the saved flag picks who moves first. The player army is built as a test army whose
 * cards ignore the encounter level, while the NPC army uses the base context's factory call with
 * this data provider.
 */
using System;
using Cytera.Core;

public class SquadToolBattleContext : BaseBattleContext
{
    private SquadToolDataContainer      _data;
    private SquadPrototype              _playerSquad;

    public SquadToolBattleContext()
    {
        _activityScript = new LoadedLevelScript("SquadTestLevel");
        
        _data = new SquadToolDataContainer();
        _data.Restore();
        
        _playerSquad = new SquadPrototype();
        int i = 0;
        // Ids, ELs and levels are read at the same index, so the EL and level arrays need at least
        // as many entries as the id array.
        if (_data.playerSquadIds.Length > 0)
        {
            foreach (string id in _data.playerSquadIds)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    SquadCardPrototype card = new SquadCardPrototype();
                    card.id = id;
                    card.startEL = _data.playerSquadELs[i];
                    card.level = _data.playerSquadLevels[i];
                    _playerSquad.slots[i] = card;
                }
                // The index advances for empty ids too, so each card keeps its saved slot position
                // and an empty id leaves a null slot.
                i++;
            }            
        }
        
        SquadToolBattleData playerData = new SquadToolBattleData();
        i = 0;
        if (_data.enemySquadIds.Length > 0)
        {
            foreach (string id in _data.enemySquadIds)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    SquadCardPrototype card = new SquadCardPrototype();
                    card.id = id;
                    card.startEL = _data.enemySquadELs[i];
                    card.level = _data.enemySquadLevels[i];
                    playerData.squad.slots[i] = card;
                }
                i++;
            }			
        }
        
        //-- Lastly, we assign this data provider
        this._dataProvider = playerData;
    }

    public override SceneContextId ContextId
    {
        get { return SceneContextId.PVPMain; }
    }

    public override void DoInitActions()
    {
        // Applied after Init's reset to 0; the player test squad is built with applyEL off and is
        // not stepped up by it.
        BattleFactory.SetEncounterLevel(_data.battleEL);
    }

    public override ArmyType FirstPlayer()
    {
        return (_data.shootFirst)? ArmyType.PLAYER : ArmyType.NPC;
    }

    public override TurnType TurnType()
    {
        return GameManager.Instance.turnType;
    }

    public override void SetRandomSeed()
    {       
        UnityEngine.Random.seed = UnityEngine.Time.renderedFrameCount;
    }

    public override void DoBattleComplete()
    {
        SquadToolOverDialog over = GameManager.DialogManager.ForceDialog<SquadToolOverDialog>();
        bool playerWon = BattleManager.Instance.DidPlayerWin();
        over.SetPlayerWon(playerWon);
    }

    public override string GetCurrentBlueprintName()
    {
        return null;
    }

    public override string GetMissionName()
    {
        return "SquadTool";
    }

    public override UnityEngine.GameObject PlayerArmy()
    {
        if (_playerObj == null)
        {
            _playerObj = BattleFactory.CreatePlayerTestArmy(_playerSquad);
        }

        return _playerObj;
    }
}
