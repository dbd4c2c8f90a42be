/*
 * Serializable script instruction made of an instruction type and a list of serializable
 * arguments, plus editor error text and indent. Nested enums list the instruction kinds, logic
 * types, card match criteria and comparison operators.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class ScriptCommand {

    /// <summary>
    /// The parameterless constructor leaves type at its default, WarpTo, the first enum member.
    /// </summary>
    public ScriptCommand() { }

    public ScriptCommand(InstructionType iType) {
        type = iType;
    }

    /// <summary>
    /// Unity serializes enum fields as their integer values, so inserting or reordering members
    /// changes what saved commands mean.
    /// </summary>
    public enum InstructionType {
        WarpTo,
        TurnOnCamera,
        MoveTo,
        RotateCamera,
        SpawnEnemy,
        StartBattle,
        SpawnMoveAndStartBattle,
        InteractWithObject,
        ShowInstruction,
        ClearInstruction,
        ShowScreenText,
        ShowDialogText,
        Delay,
        OpenDoor,
        CloseDoor,
        AnimateObject,
        AnimatePaperdoll,
        PlaySound,
        StopSound,
        AddCardToParty,
        DeleteObject,
        DesignerNote,
        SpawnTreasure,
        ShowProgressBar,
        HideRoomObject,
        ShowRoomObject,
        HideRoom,
        ShowRoom,
        BattleCheckpoint,

        FlagNextBattle,
        SetCameraHeight,
        StartTransitionWipe,
        FinishTransitionWipe,
        HidePlayerCards,
        ShowPlayerCards,
        StartSkippableSection,
        EndSkippableSection,

        OnboardingText,

        LogicalIf,
        LogicalElse,
        LogicalElseIf,
        LogicalEndIf
    };

    public enum LogicType {
        HeroInParty,
        NextSpawnerHasReward,
        HeroesUnconcious,
        FlipCoin,
        FirstPlaythrough,

    };
    
    public enum CardMatchCriteria {
        CardBaseId,
        Faction,
        CardClass,
        SpeechTagsAnyOf,
        SpeechTagsAllOf
    };

    public enum BooleanOperator {
        Is,
        IsNot,
        LessThan,
        LessThanOrEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo
    };

    public InstructionType type;
    [SerializeField]
    public List<SerializableArg> args = new List<SerializableArg>();

    public string editorError;
    public int editorIndent;
}
