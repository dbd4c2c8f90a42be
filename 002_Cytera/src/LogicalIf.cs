/*
 * Implements if / else-if / else branching in the battle activity script by skipping the
 * instructions of branches not taken. A LogicalIf is linked to its markers through AddElseIf,
 * SetElse and SetEnd before it runs. On Execute it locates itself and its end marker in
 * BattleManager's activityEvents list, evaluates its condition and calls Skip on the instructions
 * of rejected blocks. Else-if markers are themselves LogicalIf objects, so their conditions use
 * the same EvalLogic code and argument format. Conditions read named SerializableArg values and
 * query the player squad or the upcoming treasure spawner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LogicalIf : AbstractInstruction
{
    /// <summary>
    /// Else-if markers in the order they were added; Execute treats this order as the order of the
    /// blocks in the script.
    /// </summary>
    private readonly List<LogicalElseIf> _elseIf = new List<LogicalElseIf>();
    private readonly ScriptCommand.LogicType _logicType;
    private readonly List<SerializableArg> _args;
    private LogicalElse _else;
    private LogicalEndIf _endIf;
    /// <summary>
    /// thisIndex and endifIndex are positions in activityEvents found at Execute time. Both are -1
    /// until SetupIndexRange runs, or when IndexOf finds nothing.
    /// </summary>
    private int thisIndex = -1;
    private int endifIndex = -1;

    public LogicalIf(ScriptCommand.LogicType logicType, ScriptCommand command)
    {
        _logicType = logicType;
        _args = command.args;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;

        SetupIndexRange();

        // Example: the if is at 10, an else-if at 14, the else at 18 and the endif at 22. A true
        // condition skips indices 14 to 22 and leaves 11 to 13 to run.
        if (EvalLogic())
        {
            AbstractInstruction targetElse = _elseIf.Count > 0 ? (AbstractInstruction)_elseIf[0] : _else;
            if (targetElse != null)
            {
                CancelRange(targetElse, _endIf);    //cancel from the first else block to the endif
            }                                       //there's no else block, leave the script alone
        }
        else
        {
            AbstractInstruction targetElse = _elseIf.Count > 0 ? (AbstractInstruction)_elseIf[0] : _else;
            if (targetElse != null)
            {
                CancelRange(this, targetElse,false);   //cancel our truth block, but not the else
                                                        //walk the else-ifs, and pick which block
                bool elseIfTaken = false;
                // When no else-if is taken, the else block, if present, is left to run, because
                // skipping from the else marker to the end happens only after a taken else-if.
                int c = _elseIf.Count;
                for (int i = 0; i < c; i++)
                {
                    LogicalElseIf eif = _elseIf[i];

                    // Only the first else-if whose condition holds keeps its block. Once one is
                    // taken, the short-circuit on elseIfTaken means later conditions are never
                    // evaluated.
                    if (!elseIfTaken && eif.EvalLogic())
                    {
                        elseIfTaken = true;
                    }
                    else
                    {
                        // Each rejected else-if block runs from its own marker up to the next
                        // else-if, or else the else marker, or else the end marker, and that
                        // boundary is not skipped. Example with else-ifs at 14 and 18 and the else
                        // at 22: if the one at 18 is taken, 14 to 17 are skipped and 18 to 21 run.
                        AbstractInstruction ifElse = (i < c - 1) ? (AbstractInstruction)_elseIf[i + 1] : _else ?? (AbstractInstruction)_endIf;
                        CancelRange(eif, ifElse,false);   //cancel our truth block, but not the else
                    }
                }

                //don't use else
                if (_else != null && elseIfTaken)
                {
                    //cancel everything
                    CancelRange(_else, _endIf);       //cancel from the first else block to the endif
                }
            }
            else
            {
                // Skip is also called on this instruction itself, after its state was already set
                // to COMPLETED above.
                CancelRange(this, _endIf);  //just cancel everything
            }
        }
    }

    /// <summary>
    /// Appends with no checks. Execute relies on this list order matching the markers' order in
    /// activityEvents, because each block is taken to end at the next entry.
    /// </summary>
    public void AddElseIf(LogicalElseIf elseIf)
    {
        _elseIf.Add(elseIf);
    }

    /// <summary>
    /// A second else is rejected through FatalError, and the first one is kept.
    /// </summary>
    public void SetElse(LogicalElse elseLogic)
    {
        if (_else != null)
        {
            FatalError("LogicalIf already has an else set.");
            return;
        }

        _else = elseLogic;
    }

    /// <summary>
    /// A second end marker is rejected the same way, and the first one is kept.
    /// </summary>
    public void SetEnd(LogicalEndIf endIf)
    {
        if (_endIf != null)
        {
            FatalError("LogicalIf already has an end set.");
            return;
        }

        _endIf = endIf;
    }

    /// <summary>
    /// Looks both this instruction and the end marker up by reference in the battle's
    /// activityEvents. IndexOf returns the first occurrence, so an instance listed twice resolves
    /// to its earliest position.
    /// </summary>
    private void SetupIndexRange()
    {
        List<AbstractInstruction> instructions = BattleManager.Instance.ActivityScript().activityEvents;
        thisIndex = instructions.IndexOf(this);
        endifIndex = instructions.IndexOf(_endIf);
    }

    /// <summary>
    /// Calls Skip on instructions from start's position up to end's position, and on end itself
    /// only when includeEnd is true. Start is searched only within this if's own span from
    /// thisIndex to endifIndex, while end is found by a whole-list IndexOf. Example: start at 14
    /// and end at 18 with includeEnd false skips 14 to 17; with includeEnd true it also skips 18.
    /// </summary>
    private void CancelRange(AbstractInstruction start, AbstractInstruction end, bool includeEnd = true)
    {
        List<AbstractInstruction> instructions = BattleManager.Instance.ActivityScript().activityEvents;
        int startRange = instructions.IndexOf(start, thisIndex, endifIndex - thisIndex + 1);   //just in case we have multiple, the logicalIf must always be first
        int endRange = instructions.IndexOf(end) + (includeEnd ? 1 : 0);                       //but make sure it's only our range

        for (int i = startRange; i < endRange; i++)
        {
            instructions[i].Skip();
        }
    }

    /// <summary>
    /// FirstPlaythrough is true when the _missionMastery argument is 0. FlipCoin is true with
    /// probability one half from GameConstants.RANDOM. An unknown type raises FatalError and yields
    /// false.
    /// </summary>
    private bool EvalLogic()
    {
        switch (_logicType)
        {
            case ScriptCommand.LogicType.FirstPlaythrough:
                SerializableArg mastery = SerializableArgListUtils.Get(_args, "_missionMastery");
                return (0 == mastery.intValue);
            case ScriptCommand.LogicType.FlipCoin:
                return GameConstants.RANDOM.NextDouble() < 0.5;
            case ScriptCommand.LogicType.HeroesUnconcious:
                return CheckHeroesUnconcious();
            case ScriptCommand.LogicType.HeroInParty:
                return CheckHeroInParty();
            case ScriptCommand.LogicType.NextSpawnerHasReward:
                return CheckNextSpawnerHasReward();
            default:
                FatalError("Unhandled logicType: " + _logicType);
                break;
        }

        return false;

    }

    private bool CheckHeroesUnconcious()
    {
        GameObject squad = BattleManager.Instance.GetCurrentSquadFor(ArmyType.PLAYER);
        int unconciousCount = SquadUtils.GetUnconciousCount(squad);
        // The operator string must name a BooleanOperator value exactly, because this Enum.Parse
        // overload is case-sensitive and throws otherwise. Example: 2 unconscious heroes with
        // GreaterThanOrEqualTo and number 2 gives true.
        ScriptCommand.BooleanOperator logicOp = (ScriptCommand.BooleanOperator)Enum.Parse(typeof(ScriptCommand.BooleanOperator), SerializableArgListUtils.Get(_args, "operator").stringValue);
        int num = SerializableArgListUtils.Get(_args, "number").intValue;

        switch (logicOp)
        {
            case ScriptCommand.BooleanOperator.Is:
                return (unconciousCount == num);
            case ScriptCommand.BooleanOperator.IsNot:
                return (unconciousCount != num);
            case ScriptCommand.BooleanOperator.GreaterThan:
                return (unconciousCount > num);
            case ScriptCommand.BooleanOperator.GreaterThanOrEqualTo:
                return (unconciousCount >= num);
            case ScriptCommand.BooleanOperator.LessThan:
                return (unconciousCount < num);
            case ScriptCommand.BooleanOperator.LessThanOrEqualTo:
                return (unconciousCount <= num);
            default:
                FatalError("Unhandled logicOp: " + logicOp);
                break;
        }
        return false;
    }

    private bool CheckHeroInParty()
    {
        GameObject squad = BattleManager.Instance.GetCurrentSquadFor(ArmyType.PLAYER);
        // Having no current player squad counts as no match.
        if (squad == null)
        {
            return false;
        }
        ScriptCommand.CardMatchCriteria matchCrit = (ScriptCommand.CardMatchCriteria)Enum.Parse(typeof(ScriptCommand.CardMatchCriteria), SerializableArgListUtils.Get(_args, "criteria").stringValue);
        string operand = SerializableArgListUtils.Get(_args, "operand").stringValue;
        bool checkAliveOnly = SerializableArgListUtils.Get(_args, "alive").boolValue;

        // With alive set, only living members are searched; otherwise all members are searched.
        List<GameObject> heroes = checkAliveOnly ? SquadUtils.GetLivingMembers(squad) : SquadUtils.GetAllMembers(squad);

        List<string> speechTags = new List<string>();
        // Speech tags come from the comma-separated operand, trimmed, with empty entries dropped.
        // For example, " brave, ,loud " yields brave and loud.
        if (matchCrit == ScriptCommand.CardMatchCriteria.SpeechTagsAllOf || matchCrit == ScriptCommand.CardMatchCriteria.SpeechTagsAnyOf)
        {
            foreach (string s in operand.Split(new char[] { ',' }))
            {
                string trimmedString = s != null ? s.Trim() : null;
                if (string.IsNullOrEmpty(trimmedString))
                {
                    continue;
                }
                speechTags.Add(trimmedString);
            }
        }

        // Returns true for the first hero that matches. The id and class criteria use ordinal,
        // case-sensitive equality with the operand, and Faction compares against the faction's
        // ToString text.
        foreach (GameObject hero in heroes)
        {
            CardPrototype card = CardUtils.GetPrototype(hero);
            switch (matchCrit)
            {
                case ScriptCommand.CardMatchCriteria.CardBaseId:
                    if (string.CompareOrdinal(operand, card.cardBase) == 0)
                    {
                        return true;
                    }
                    break;
                case ScriptCommand.CardMatchCriteria.CardClass:
                    if (string.CompareOrdinal(operand, card.cardClass) == 0)
                    {
                        return true;
                    }
                    break;
                case ScriptCommand.CardMatchCriteria.Faction:
                    if (string.CompareOrdinal(operand, card.faction.ToString()) == 0)
                    {
                        return true;
                    }
                    break;
                case ScriptCommand.CardMatchCriteria.SpeechTagsAnyOf:
                case ScriptCommand.CardMatchCriteria.SpeechTagsAllOf:
                    List<string> heroTags = CardUtils.GetSpeechTags(card);
                    // AllOf starts true and fails on the first missing tag, while AnyOf starts
                    // false and succeeds on the first tag found. With no tags in the operand,
                    // AllOf matches any hero and AnyOf matches none.
                    bool match = matchCrit == ScriptCommand.CardMatchCriteria.SpeechTagsAllOf;
                    foreach (string s in speechTags)
                    {
                        bool containsThisTag = heroTags.Contains(s);
                        if (matchCrit == ScriptCommand.CardMatchCriteria.SpeechTagsAllOf && !containsThisTag)
                        {
                            match = false;
                            break;
                        }
                        else if (matchCrit == ScriptCommand.CardMatchCriteria.SpeechTagsAnyOf && containsThisTag)
                        {
                            match = true;
                            break;
                        }
                    }
                    if (match)
                    {
                        return true;
                    }
                    break;
                default:
                    FatalError("Unhandled matchCrit: " + matchCrit);
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the first SpawnTreasure at or after this instruction and peeks at the next treasure
    /// for its tag, returning true when that treasure has a non-empty RewardName. The index is
    /// looked up here because an else-if marker's own Execute never calls SetupIndexRange, so the
    /// search starts at the else-if's own position.
    /// </summary>
    private bool CheckNextSpawnerHasReward()
    {
        List<AbstractInstruction> instructions = BattleManager.Instance.ActivityScript().activityEvents;
        if (thisIndex < 0)
        {
            thisIndex = instructions.IndexOf(this);
        }
        int nextSpawner = instructions.FindIndex(thisIndex, (AbstractInstruction item) => item is SpawnTreasure);

        if (nextSpawner >= 0)
        {
            SpawnTreasure thisSpawner = instructions[nextSpawner] as SpawnTreasure;
            LevelDataTreasureSpawnPoint treasureSpawn = BattleManager.Instance.ActivityScript().LevelDataContainer.PeekNextTreasure(thisSpawner.TreasureTag);
            return !string.IsNullOrEmpty(treasureSpawn.RewardName);
        }
        //otherwise
        return false;
    }
}
