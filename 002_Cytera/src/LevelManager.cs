/*
 * Saves XP and the last rewarded level, passes the level table to the base class, and turns its XP
 * and level-up hooks into queued events.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using System.Linq;

public class LevelManager : AbstractLevelManager<LevelPrototype>, IPlayerData
{
    public LevelManager() { }

    public void LoadData(JSONNode data)
    {
        _xp = data["xp"].AsInt;
        _lastReward = data["lastReward"].AsInt;

        InitializeLevels(GameManager.DataManager.GetLevels().Values.ToList(), -1);
    }

    public object AsData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["xp"] = _xp;
        data["lastReward"] = _lastReward;
        return data;
    }

    protected override void OnXPModified()
    {
        GameManager.EventManager.QueueEvent(new XpUpdatedEvent());
    }

    protected override void OnLevelUp()
    {
        GameManager.EventManager.QueueEvent(new LevelUpEvent(Level));
    }

    public int MaxSlots
    {
        get { return _currentLevel.maxSlots; }
    }

    public LevelUpRewardsTransaction GetLevelUpTransaction()
    {
        // A reward transaction is made only above level 1 and while LastReward trails Level: Level
        // 4 with LastReward 2 gives one, and Level 4 with LastReward 4 gives null.
        if (this.Level > 1 && LastReward < Level )
        {
            LevelUpRewardsTransaction restore = new LevelUpRewardsTransaction();
            return restore;
        }
        return null;
    }
}
