/*
 * Holds one level: an ordered list of connected parts, render and skybox settings, packed
 * path-finding data and an ordered script of commands. UpdateScripts walks the script once, in
 * order, and turns each command into instructions appended to the activity's event list, or into
 * direct calls on the activity script for spawns, battles and treasure. The lookup helpers resolve
 * a command's named door, furniture, spawn or camera mark inside the part chosen by its
 * "partIndex" arg, so parts must be assembled before scripts are built. Part removal first drops
 * the part's points of interest and shifts script part indices, then destroys the part.
 * CheckNavMesh makes sure an A* instance exists and either loads serializedNav or scans the
 * finished level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Astar = Pathfinding;

/**
 * This class is the data model for a Level, which is arbitrarily sized collection of connected LevelPart objects, with
 * a script that controls activity triggers, encounters, rewards, etc.
 */
[System.Serializable]
public class Level
{
    /// <summary>
    /// Key in the options dictionary read by UpdateScripts; when true, an EndActivity instruction
    /// closes the script and the endless-map tail is skipped.
    /// </summary>
    public const string OPT_ADD_END_ACTIVITY = "OPT_ADD_END_ACTIVITY";
    /// <summary>
    /// Key in the options dictionary; it only has an effect when OPT_ADD_END_ACTIVITY is false and
    /// the activity script is a LoadedLevelScript.
    /// </summary>
    public const string OPT_ENDLESS_MAP = "OPT_ENDLESS_MAP";

    public const string HEADER_ID = "DM.AUS.CCG.LVL";
    public const int OPT_MISSION_MASTERY = 0;

    /**
     * Render settings that are applied when the scene is loaded up.
     */
    public bool useFog = false;
    /// <summary>
    /// fogColor and fogDensity are pushed to RenderSettings only when useFog is true; ambientColor
    /// is always applied by ApplyRenderSettings.
    /// </summary>
    public Color fogColor = Color.gray;
    public float fogDensity = 0.01f;
    public Color ambientColor = Color.gray;
    /// <summary>
    /// Prefab that ApplySkybox instantiates at the main camera after destroying any object tagged
    /// "Skybox"; null means the old skybox is removed and none replaces it.
    /// </summary>
    public GameObject skybox = null;

    /**
     * A list of the level parts that make up this level.
     */
    [SerializeField]
    public List<LevelPart> parts = new List<LevelPart>();

    /**
     * An ordered list of script commands for this level.  In addition to being serializable, it is also
     * used by the level editor to recover exactly what went into the events queue for proper game behavior.
     */
	[SerializeField]
    public List<ScriptCommand> script = new List<ScriptCommand>();

    /**
     * This is the path-finding data.  It is a packed version of the nav mesh.
     */
    public byte[] serializedNav = null;
    /// <summary>
    /// Set by CheckNavMesh after loading or scanning and cleared by Reset; while true, CheckNavMesh
    /// does nothing unless forceReload is passed.
    /// </summary>
    public bool navValid = false;

    /**
     * If there are any problems loading level data it is marked as failed.
     */
    public bool failedToLoad = false;

    /**
     * These props indicate the result of validating this level's scripts/triggers.
     * They are public because the LoadedLevelScript is the only thing that uses it for results/display to the user.
     */
    public int scriptErrors = 0;
    public int firstErrorIndex = 0;

    /**
     * A list of points of interest that are discovered from level parts after they are assembled into a complete level.
     */
    [NonSerialized]
    public List<PointOfInterest> poiList = new List<PointOfInterest>();

    /// <summary>
    /// Returns null on an empty list; the last entry can itself be null, because parts may hold
    /// null slots until CompactParts runs.
    /// </summary>
    public LevelPart GetLastPart()
    {
        return parts.Count > 0 ? parts[parts.Count - 1] : null;
    }

    /// <summary>
    /// Removes null entries in place, keeping the order of the remaining parts. Unlike RemovePart,
    /// it leaves script partIndex values and poiList untouched, so indices stored in commands refer
    /// to the pre-compaction positions.
    /// </summary>
    public void CompactParts()
    {
        for ( int pidx = 0; pidx < parts.Count; pidx++ )
        {
            if ( parts[ pidx ] == null )
            {
                parts.RemoveAt( pidx );
                // Step back after RemoveAt so the element that slid into this slot is checked too;
                // e.g. [A, null, null, B] checks index 1 twice and ends as [A, B].
                --pidx;
            }
        }
    }

    /**
     * Removes a specific part from the map.
     */
    public void RemovePart( LevelPart part )
    {
        // The order matters: FixupScriptCommands finds the part with parts.IndexOf, so it must run
        // while the part is still in the list, and the POIs are gathered from the part's children,
        // so that has to happen before the GameObject is destroyed.
        RemovePointsOfInterest( part );
        FixupScriptCommands( part );
        part.BreakConnections();
        GameObject.DestroyImmediate( part.gameObject );
        parts.Remove( part );
    }

    /**
     * Removes keepIndex parts from the start of the level, then removes parts from the end
     * until no more than maxKeep parts remain.
     */
    public void Reset( int keepIndex = 0, int maxKeep = 0 )
    {
        // Front removal runs keepIndex times but stops once the list is empty. Null slots are
        // dropped directly with RemoveAt, which skips POI and script fixups. Example: 6 parts,
        // keepIndex 2, maxKeep 3 removes the first two (4 left), then the last one, ending with 3.
        // With the defaults (0, 0), every part is removed from the end.
        for ( int pidx = 0; pidx < keepIndex; pidx++ )
        {
            if ( parts.Count == 0 )
            {
                break;
            }
            if ( parts[ 0 ] != null )
            {
                // Each RemovePart of the first part shifts every script partIndex down by one, so
                // commands follow the surviving parts as they move toward index 0.
                RemovePart( parts[ 0 ] );
            }
            else
            {
                parts.RemoveAt( 0 );
            }
        }
        // Trims from the end so that at most maxKeep parts remain; a negative maxKeep empties the
        // list just like zero.
        while ( parts.Count > maxKeep )
        {
            LevelPart part = parts[ parts.Count - 1 ];
            if ( part != null )
            {
                RemovePart( part );
            }
            else
            {
                parts.RemoveAt( parts.Count - 1 );
            }
        }

        // Only the flag is cleared; serializedNav is left as it is, so if it is non-null the next
        // CheckNavMesh reloads that data rather than rescanning.
        navValid = false;
    }

    /**
     * Does collision test to see if the given part intersects any part in this level.
     * 
     * realPart is the part to test collisions against, to see if the rest of this map has anything that collides with it.
     * Returns: True if it intersects.
     */
    public bool IntersectsLevel( LevelPart realPart )
    {
        // The countdown skips the last element of parts, which is taken to be realPart itself.
        // With one part, the loop breaks on its first step and the method returns false.
        int count = parts.Count;
        foreach ( LevelPart part in parts )
        {
            // Example with 3 parts: count goes 2, 1, then 0, so parts 0 and 1 are tested and part
            // 2 is skipped.
            if ( --count == 0 )
            {
                // There is no point in testing the last one since it will ALWAYS collide.  That was the part added last.
                break;
            }
            if ( part.Intersects( realPart ) )
            {
                return true;
            }
        }
        return false;
    }

    /**
     * If the nav mesh has not been verified, verify it.
     */
    public void CheckNavMesh( bool forceReload = false )
    {
        // A cached valid graph is kept unless the caller forces a reload.
        if ( navValid && !forceReload )
        {
            return;
        }

        // Only do this in the editor or when the path finder for the game is not yet ready:
        if ( AstarPath.active == null )
        {
            // Looks first for a scene object tagged "AStar" and adopts its AstarPath component as
            // the active instance; the Resources prefab is only a fallback.
            GameObject astarGo = GameObject.FindGameObjectWithTag( "AStar" );
            if ( astarGo != null )
            {
                AstarPath.active = astarGo.GetComponent<AstarPath>();
            }
            // Can happen during editing, or during the game if the prefab was malformed (it is after all just a prefab).
            if ( AstarPath.active == null )
            {
                // The code below uses AstarPath.active directly, so the instantiated prefab has to
                // make itself the active path finder.
                GameObject astarPrefab = Resources.Load( "AStar" ) as GameObject;
                if ( astarPrefab == null )
                {
                    // Thrown before navValid is set, so the level stays marked as needing nav
                    // data.
                    throw new ApplicationException( "Cannot build level: nav prefab AStar is unavailable." );
                }
                GameObject.Instantiate( astarPrefab );
            }
        }

        // Force A* to reload...
        if ( serializedNav != null )
        {
            // Packed graph data takes priority over a fresh scan, so stale bytes in serializedNav
            // win over scanning the current parts.
            AstarPath.active.astarData.DeserializeGraphs( serializedNav );
        }
        else
        {
            ScanGraph();
        }

        navValid = true;
    }

    /**
     * Because the tiles all have NavGrobj components scanning should wind up with a polygonal graph with holes.
     * This happens after the complete level is connected because their are new connections that influence the baked data.
     */
    private static void ScanGraph()
    {
        // Static, so it acts only on the global AstarPath.active. It casts the first graph to
        // RecastGraph, which throws InvalidCastException if graph 0 is of another type. It then
        // sets forced bounds of 1000 x 100 x 1000 centered on the origin and asks the graph to
        // snap them to the scene before Scan rebuilds it.
        Debug.LogWarning( "Scanning..." );
        // WE KNOW LEVEL CHANGES NEED NAV POLY GRAPH
        Astar::RecastGraph grid = ( Astar::RecastGraph )AstarPath.active.graphs[ 0 ];
        grid.forcedBoundsCenter = new Vector3( 0, 0, 0 );
        grid.forcedBoundsSize = new Vector3( 1000.0f, 100.0f, 1000.0f );
        grid.SnapForceBoundsToScene();
        AstarPath.active.Scan();
    }

    /// <summary>
    /// Builds the activity from the script in a single ordered pass. Most commands append
    /// instructions to actScript.activityEvents, a shared list reference, so the new entries follow
    /// whatever the activity already held. SpawnEnemy, StartBattle, BattleCheckpoint and
    /// SpawnTreasure instead call actScript at build time. Command types with no case here are
    /// ignored without a log. missionMastery is injected into LogicalIf and LogicalElseIf args.
    /// </summary>
    public void UpdateScripts( AbstractActivityScript actScript, Dictionary< string, object > options, int missionMastery )
    {
        bool isEndless = ParamUtils.GetBool( options, OPT_ENDLESS_MAP );

        // Process all script commands and build a list of events for the activity:
        Stack<LogicalIf> logicStack = new Stack<LogicalIf>();
        // Appending to this reference writes straight into the activity's own list; nothing is
        // copied.
        List<AbstractInstruction> events = actScript.activityEvents;
        // Set by FlagNextBattle and passed to the next StartBattle or SpawnMoveAndStartBattle,
        // then cleared, so one flag applies to exactly one battle; a second FlagNextBattle before
        // any battle overwrites the first.
        string flag_BattleFlag_NextId = null;
        foreach ( ScriptCommand command in script )
        {
            switch ( command.type )
            {
                case ScriptCommand.InstructionType.Delay:
                    if ( command.args.ContainsKey( "seconds" ) )
                    {
                        // The seconds value is read as a float and queued as a Delay instruction;
                        // the Delay class decides how the wait is carried out.
                        events.Add( new Delay( command.args.Get( "seconds" ).floatValue ) );
                    }
                    else
                    {
                        Debug.LogError( "Script Command 'Delay' missing arg 'seconds'." );
                    }
                    break;
                case ScriptCommand.InstructionType.ShowInstruction:
                    if ( command.args.ContainsKey( "lockey" ) )
                    {
                        events.Add( new FlyText( command.args.Get( "lockey" ).stringValue, FlyText.Style.INSTRUCT ) );
                    }
                    else
                    {
                        Debug.LogError( "Script Command 'ShowInstruction' missing arg 'lockey'." );
                    }
                    break;
                case ScriptCommand.InstructionType.ClearInstruction:
                    // A FlyText instruction with null text clears any instruction text on screen.
                    events.Add( new FlyText( null, FlyText.Style.INSTRUCT ) );  // Clear text if NULL.
                    break;
                case ScriptCommand.InstructionType.ShowScreenText:
                    if ( command.args.ContainsKey( "lockey" ) )
                    {
                        events.Add( new FlyText( command.args.Get( "lockey" ).stringValue, FlyText.Style.BONUS ) );
                    }
                    else
                    {
                        Debug.LogError( "Script Command 'ShowScreenText' missing arg 'lockey'." );
                    }
                    break;
                case ScriptCommand.InstructionType.ShowDialogText:
                    DoShowDialogText( command, events );
                    break;
                case ScriptCommand.InstructionType.RotateCamera:
                    DoRotateCamera( command, events );
                    break;
                case ScriptCommand.InstructionType.MoveTo:
                    DoMoveTo( command, events );
                    break;
                case ScriptCommand.InstructionType.WarpTo:
                    DoWarpTo( command, events );
                    break;
                case ScriptCommand.InstructionType.TurnOnCamera:
                    DoTurnOnCamera( command, events );
                    break;
                case ScriptCommand.InstructionType.SpawnEnemy:
                    if ( command.args.ContainsKey( "spawn" ) )
                    {
                        // Spawns without a "tag" arg go into the "default" group, the same tag
                        // that SpawnMoveAndStartBattle always uses.
                        string spawnTag = "default";
                        if ( command.args.ContainsKey( "tag" ) )
                        {
                            spawnTag = command.args.Get( "tag" ).stringValue;
                        }

                        // GetEnemySpawn returns null when no spawn in the chosen part has this
                        // name, and that null is passed on to actScript as is.
                        EnemySpawn spawn = GetEnemySpawn( command );
                        actScript.SpawnEnemy( spawn, this, spawnTag );
                    }
                    else
                    {
                        Debug.LogError( "Script Command 'SpawnEnemy' missing arg 'spawn'." );
                    }
                    break;
                case ScriptCommand.InstructionType.SpawnMoveAndStartBattle:
                    if ( command.args.ContainsKey( "spawn" ) )
                    {
                        // Default to top of circle:
                        float endTurn = command.args.ContainsKey( "turn" ) ? command.args.Get( "turn" ).floatValue : 90.0f;
                        // Default to a config constant of 10:
                        float endMove = command.args.ContainsKey( "move" ) ? command.args.Get( "move" ).floatValue : 10.0f;

                        bool noTilt = command.args.ContainsKey( "noTilt" ) && command.args.Get( "noTilt" ).boolValue;

                        EnemySpawn spawn = GetEnemySpawn( command );
                        actScript.SpawnEnemy( spawn, this, "default" );
                        // The order is: spawn the enemy, queue a camera path to the spawn's mark
                        // using the turn and move values (90 and 10 when absent), then start the
                        // battle with the pending flag.
                        events.Add( new AStarTo( spawn.GetMark().transform.position, this, endTurn, endMove ) );
                        actScript.StartBattle( this, flag_BattleFlag_NextId, noTilt );
                        // flag consumed regardless of whether a battle started
                        flag_BattleFlag_NextId = null;
                    }
                    else
                    {
                        Debug.LogError( "Script Command 'SpawnMoveAndStartBattle' missing arg 'spawn'." );
                    }
                    break;
                case ScriptCommand.InstructionType.StartBattle:

              	    // noTilt is true only when the arg is present and its bool value is true.
              	    bool sbNoTilt = command.args.ContainsKey( "noTilt" ) && command.args.Get( "noTilt" ).boolValue;
                    actScript.StartBattle( this, flag_BattleFlag_NextId, sbNoTilt );
                    // flag consumed regardless of whether a battle started
                    flag_BattleFlag_NextId = null;
                    break;
                case ScriptCommand.InstructionType.BattleCheckpoint:
                    actScript.BattleCheckpoint();
                    break;
                case ScriptCommand.InstructionType.OpenDoor:
                case ScriptCommand.InstructionType.CloseDoor:
                    DoDoors( command, events );
                    break;
                case ScriptCommand.InstructionType.SpawnTreasure:
                    DoSpawnTreasure( command, actScript, events );
                    break;
                case ScriptCommand.InstructionType.ShowProgressBar:
                    DoShowProgressBar( command, events );
                    break;
                case ScriptCommand.InstructionType.InteractWithObject:
                    DoInteractWithObject( command, events );
                    break;
                case ScriptCommand.InstructionType.AnimateObject:
                    DoAnimateObject( command, events );
                    break;
                case ScriptCommand.InstructionType.PlaySound:
                    DoPlaySFX( command, events );
                    break;
                case ScriptCommand.InstructionType.StopSound:
                    DoStopSFX( command, events );
                    break;
                case ScriptCommand.InstructionType.AddCardToParty:
                    DoAddCardToParty( command, events );
                    break;
                case ScriptCommand.InstructionType.DeleteObject:
                    DoDeleteObject( command, events );
                    break;
                case ScriptCommand.InstructionType.HideRoomObject:
                case ScriptCommand.InstructionType.ShowRoomObject:
                    DoShowHideObject( command, events );
                    break;
                case ScriptCommand.InstructionType.HideRoom:
                case ScriptCommand.InstructionType.ShowRoom:
                    DoShowHideRoom( command, events );
                    break;
                case ScriptCommand.InstructionType.AnimatePaperdoll:
                    DoAnimatePaperdoll( command, events );
                    break;
                case ScriptCommand.InstructionType.FlagNextBattle:
                    // Reads "id" without a ContainsKey check, unlike most other cases; the value
                    // is only stored here and is used by the next battle command.
                    flag_BattleFlag_NextId = command.args.Get( "id" ).stringValue;
                    break;
                case ScriptCommand.InstructionType.StartTransitionWipe:
                    StartTransitionWipe( command, events );
                    break;
                case ScriptCommand.InstructionType.FinishTransitionWipe:
                    FinishTransitionWipe( events );
                    break;
                case ScriptCommand.InstructionType.ShowPlayerCards:
                    DoShowPlayerCards( command, events );
                    break;
                case ScriptCommand.InstructionType.HidePlayerCards:
                    DoHidePlayerCards( command, events );
                    break;
                case ScriptCommand.InstructionType.SetCameraHeight:
                    DoSetCameraHeight( command, events );
                    break;
                case ScriptCommand.InstructionType.StartSkippableSection:
                    DoStartSkippableSection( events );
                    break;
                case ScriptCommand.InstructionType.EndSkippableSection:
                    DoEndSkippableSection( events );
                    break;
                case ScriptCommand.InstructionType.OnboardingText:
                    DoOnboardingText( command, events );
                    break;
                case ScriptCommand.InstructionType.LogicalIf:
                    // Add Mission Mastery to args under the hood,
                    // in case logic type is ScriptCommand.LogicType.Mastery
                    command.args.Add( "_missionMastery", missionMastery );
                    DoLogicalIf( command, events, logicStack );
                    break;
                case ScriptCommand.InstructionType.LogicalElseIf:
                    command.args.Add( "_missionMastery", missionMastery );
                    // An ElseIf attaches to the innermost open If, which is the top of logicStack.
                    DoLogicalElseIf( command, events, logicStack );
                    break;
                case ScriptCommand.InstructionType.LogicalElse:
                    DoLogicalElse( events, logicStack );
                    break;
                case ScriptCommand.InstructionType.LogicalEndIf:
                    DoLogicalEndIf( events, logicStack );
                    break;

            }
        }

        // Put the end activity event on the end of the script when requested:
        if ( ParamUtils.GetBool( options, OPT_ADD_END_ACTIVITY ) )
        {
            events.Add( new EndActivity() );
        }
        // Endless maps move on to the next level instead:
        else if ( isEndless && actScript is LoadedLevelScript )
        {
            // Endless tail: wait 2 s, start a 2 s transition wipe, wait 0.5 s, then load the next
            // level with the same LoadedLevelScript.
            events.Add( new Delay( 2.0f ) );
            events.Add( new StartTransitionWipe( 2f ) );
            events.Add( new Delay( 0.5f ) );
            events.Add( new LoadNextLevel( actScript as LoadedLevelScript ) );
        }
    }

    /// <summary>
    /// Defaults are no portrait, wait true, typeTime 1.5 s and lifeTime 3 s. speechTags stays null
    /// when the arg is absent but becomes an empty string when the arg is present with a null
    /// value, while speechConditionTags is never null.
    /// </summary>
    private static void DoShowDialogText( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "lockey" ) )
        {
            Debug.LogError( "Script Command 'ShowDialogText' missing arg 'lockey'." );
            return;
        }

        string portrait = null;
        if ( command.args.ContainsKey( "portrait" ) )
        {
            portrait = command.args.Get( "portrait" ).stringValue;
        }

        bool wait = true;
        if ( command.args.ContainsKey( "wait" ) )
        {
            wait = command.args.Get( "wait" ).boolValue;
        }

        float typeTime = 1.5f;
        if ( command.args.ContainsKey( "typeTime" ) )
        {
            typeTime = command.args.Get( "typeTime" ).floatValue;
        }

        float lifeTime = 3.0f;
        if ( command.args.ContainsKey( "lifeTime" ) )
        {
            lifeTime = command.args.Get( "lifeTime" ).floatValue;
        }

        string speechTags = null;
        if ( command.args.ContainsKey( "speechTags" ) )
        {
            speechTags = command.args.Get( "speechTags" ).stringValue;
            speechTags = speechTags == null ? string.Empty : speechTags;
        }

        string speechConditionTags = string.Empty;
        if ( command.args.ContainsKey( "speechConditionTags" ) )
        {
            speechConditionTags = command.args.Get( "speechConditionTags" ).stringValue;
            speechConditionTags = speechConditionTags == null ? string.Empty : speechConditionTags;
        }

        string sfx = null;
        if( command.args.ContainsKey( "sfx" ) )
        {
            sfx = command.args.Get( "sfx" ).stringValue;
        }

        events.Add( new FlyDialogText( command.args.Get( "lockey" ).stringValue, portrait, wait, typeTime, lifeTime, speechTags, speechConditionTags, sfx ) );
    }

    /// <summary>
    /// Open and close share this method; the door's direction comes only from whether the command
    /// type is OpenDoor.
    /// </summary>
    private void DoDoors( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( command.args.ContainsKey( "conn" ) )
        {
            Connection conn = GetConnection( command );
            if ( conn != null )
            {
                events.Add( new AnimateDoor( conn, command.type == ScriptCommand.InstructionType.OpenDoor ) );
            }
            else
            {
                Debug.LogError( "Script Command '" + command.type
                                   + "' connection not found: " + command.args.Get( "conn" ).stringValue );
            }
        }
        else
        {
            Debug.LogError( "Script Command '" + command.type + "' missing arg 'conn'." );
        }
    }

    /// <summary>
    /// The "turn" arg defaults to 90 and is passed as the rotation move value; "angle" is read as
    /// an int.
    /// </summary>
    private static void DoRotateCamera( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "angle" ) )
        {
            Debug.LogError( "Script Command '" + command.type + "' missing arg 'angle'." );
        }
        float rotateMove = command.args.ContainsKey( "turn" ) ? command.args.Get( "turn" ).floatValue : 90.0f;

        int angle = command.args.Get( "angle" ).intValue;
        events.Add( new RotateCamera( angle, rotateMove ) );
    }

    /// <summary>
    /// A missing "height" arg queues a change to height 0, not a no-op.
    /// </summary>
    private static void DoSetCameraHeight( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        float height = 0f;
        if ( command.args.ContainsKey( "height" ) )
        {
            height = command.args.Get( "height" ).floatValue;
        }

        events.Add( new ChangeCameraHeight( height ) );
    }

    /// <summary>
    /// "mark" takes priority over "spawn" when both are present; the angle defaults to 0. Either
    /// way the camera is placed at once, with no path-finding.
    /// </summary>
    private void DoWarpTo( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        int angle = 0;
        if ( command.args.ContainsKey( "angle" ) )
        {
            angle = command.args.Get( "angle" ).intValue;
        }

        if ( command.args.ContainsKey( "mark" ) )
        {
            events.Add( new PlaceCameraAt( GetCameraMark( command ).transform.position, angle ) );
        }
        else if ( command.args.ContainsKey( "spawn" ) )
        {
            events.Add( new PlaceCameraAt( GetEnemySpawn( command ).GetMark().transform.position, angle ) );
        }
        else
        {
            Debug.LogError( "WarpTo script command found without assigned mark or spawn." );
        }
    }

    private void DoMoveTo( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        // Same defaults as SpawnMoveAndStartBattle: turn 90 and move 10.
        float turnTo = command.args.ContainsKey( "turn" ) ? command.args.Get( "turn" ).floatValue : 90.0f;

        // Default to a config constant of 10:
        float endMove = command.args.ContainsKey( "move" ) ? command.args.Get( "move" ).floatValue : 10.0f;

        // A camera mark takes priority over a spawn mark; both are resolved in the part named by
        // "partIndex", default 0.
        if ( command.args.ContainsKey( "mark" ) )
        {
            Vector3 loc = GetCameraMark( command ).transform.position;
            events.Add( new AStarTo( loc, this, turnTo, endMove ) );
        }
        else if ( command.args.ContainsKey( "spawn" ) )
        {
            events.Add( new AStarTo( GetEnemySpawn( command ).GetMark().transform.position, this, turnTo, endMove ) );
        }
        else
        {
            Debug.LogError( "MoveTo script command found without assigned mark or spawn." );
        }
    }

    private static void DoTurnOnCamera( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "showCards" ) )
        {
            Debug.LogError( "Script Command 'TurnOnCamera' missing arg 'showCards'." );
            return;
        }

        events.Add( new TurnOnCamera( command.args.Get( "showCards" ).boolValue ) );
    }

    /// <summary>
    /// Treasure goes straight to actScript while the script is built; no instruction is appended to
    /// events, so it does not wait for earlier queued instructions.
    /// </summary>
    private static void DoSpawnTreasure( ScriptCommand command, AbstractActivityScript actScript, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "tag" ) )
        {
            Debug.LogError( "Script Command 'SpawnTreasure' missing arg 'tag'." );
            return;
        }

        string tagName = command.args.Get( "tag" ).stringValue;

        bool required = false;
        if ( command.args.ContainsKey( "required" ) )
        {
            required = command.args.Get( "required" ).boolValue;
        }

        string appearSfx = null;
        string pickupSfx = null;
        if ( command.args.ContainsKey( "appearSfx" ) )
        {
            appearSfx = command.args.Get( "appearSfx" ).stringValue;
        }
        if ( command.args.ContainsKey( "pickupSfx" ) )
        {
            pickupSfx = command.args.Get( "pickupSfx" ).stringValue;
        }

        actScript.SpawnTreasure( tagName, required, appearSfx, pickupSfx );
    }

    /// <summary>
    /// "time" is required. The label defaults to null, and waitForFinish defaults to true, so the
    /// script waits for the bar unless told otherwise.
    /// </summary>
    private static void DoShowProgressBar( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "time" ) )
        {
            Debug.LogError( "Script Command 'ShowProgressBar' missing arg 'time'." );
            return;
        }

        float time = command.args.Get( "time" ).floatValue;

        string lockey = null;
        if ( command.args.ContainsKey( "lockey" ) )
        {
            lockey = command.args.Get( "lockey" ).stringValue;
        }

        bool waitForFinish = true;
        if ( command.args.ContainsKey( "waitForFinish" ) )
        {
            waitForFinish = command.args.Get( "waitForFinish" ).boolValue;
        }

        events.Add( new ProgressIndicator( time, lockey, waitForFinish ) );
    }

    /// <summary>
    /// Queues a tap interaction: add a POI looking at the furniture, highlight it, wait for a
    /// click, optionally play a sound, fade the highlight, destroy it, then drop the POI again.
    /// Defaults are zero offsets, turn 90, scale 2 and the Touch icon.
    /// </summary>
    private void DoInteractWithObject( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "obj" ) )
        {
            Debug.LogError( "Script Command 'InteractWithObject' missing arg 'obj'." );
            return;
        }

        PlacedFurniture furn = GetFurniture( command );
        if ( furn == null )
        {
            Debug.LogError( "Script Command 'InteractWithObject' object/furniture not found: "
                            + command.args.Get( "obj" ).stringValue );
            return;
        }

        Vector3 placeOffet = Vector3.zero;
        if ( command.args.ContainsKey( "markerOff" ) )
        {
            placeOffet = command.args.Get( "markerOff" ).vec3Value;
        }

        // Fake POI Options:
        Vector3 noLoc = Vector3.zero;
        if ( command.args.ContainsKey( "lookOff" ) )
        {
            noLoc = command.args.Get( "lookOff" ).vec3Value;
        }

        float noTurn = 90f;
        if ( command.args.ContainsKey( "turn" ) )
        {
            noTurn = command.args.Get( "turn" ).floatValue;
        }

        float scale = 2.0f;
        if ( command.args.ContainsKey( "scale" ) )
        {
            scale = command.args.Get( "scale" ).floatValue;
        }

        HighlightObject.HighlightIcon icon = HighlightObject.HighlightIcon.Touch;
        if ( command.args.ContainsKey( "icon" ) )
        {
            string iconName = command.args.Get( "icon" ).stringValue;
            // Parsed case-insensitively; Enum.Parse throws ArgumentException for a name that isn't
            // in HighlightIcon, which aborts the whole UpdateScripts pass.
            icon = (HighlightObject.HighlightIcon)Enum.Parse( typeof( HighlightObject.HighlightIcon ), iconName, true );
        }

        // A fresh GUID per command keeps the highlight ids apart when several interactions exist,
        // so the later AnimateModel and DestroySceneObject act on the right one.
        string touchActionId = "__flash" + Guid.NewGuid();

        events.Add( new AddScenePOI( this, furn.transform, noLoc, noTurn ) );
        events.Add( new HighlightObject( furn, placeOffet, touchActionId, icon, scale ) );
        events.Add( new RequireClick( null ) );

        if ( command.args.ContainsKey( "sfx" ) )
        {
            string sfx = command.args.Get( "sfx" ).stringValue;
            // The sound id is built from the clip name and is non-looping, so it plays once after
            // the click.
            events.Add( new PlaySFX( sfx, "__temp_interact_sfx_" + sfx, 1.0f, false ) );
        }

        // Looked up by touchActionId, the same id passed to HighlightObject above, so this
        // animates that highlight object.
        events.Add( new AnimateModel( touchActionId, "HighlightingCircleIconAfterTapTransparency", true ) );
        events.Add( new DestroySceneObject( this, touchActionId ) );
        // Paired with the AddScenePOI at the start of this sequence; it removes the most recently
        // added POI when it runs.
        events.Add( new DestroyLastAddedPOI( this ) );
    }

    /// <summary>
    /// "obj" and "animName" are both required, and the furniture must have a legacy Animation
    /// component somewhere in its children. wait defaults to false, so the script moves on without
    /// waiting for the clip.
    /// </summary>
    private void DoAnimateObject( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "obj" ) )
        {
            Debug.LogError( "Script Command 'AnimateObject' missing arg 'obj'." );
            return;
        }

        if ( !command.args.ContainsKey( "animName" ) )
        {
            Debug.LogError( "Script Command 'AnimateObject' missing arg 'animName'." );
            return;
        }

        PlacedFurniture furn = GetFurniture( command );
        if ( furn == null )
        {
            Debug.LogError( "Script Command 'AnimateObject' object/furniture not found: "
                            + command.args.Get( "obj" ).stringValue );
            return;
        }

        Animation anim = furn.GetComponentInChildren<Animation>();
        if ( anim == null )
        {
            Debug.LogError( "Script Command 'AnimateObject' object/furniture does not have Animation component: "
                            + furn.name );
            return;
        }

        bool wait = false;
        if ( command.args.ContainsKey( "wait" ) )
        {
            wait = command.args.Get( "wait" ).boolValue;
        }

        events.Add( new AnimateModel( anim, command.args.Get( "animName" ).stringValue, wait ) );
    }

    /// <summary>
    /// Works like DoAnimateObject but targets an Animator in the furniture's children. Only "obj"
    /// and "paramName" are checked first; "paramType" is read as a string, and "paramValue" is
    /// passed as the raw arg object for AnimatePaperdoll to interpret.
    /// </summary>
    private void DoAnimatePaperdoll( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "obj" ) )
        {
            Debug.LogError( "Script Command 'AnimatePaperdoll' missing arg 'obj'." );
            return;
        }

        if ( !command.args.ContainsKey( "paramName" ) )
        {
            Debug.LogError( "Script Command 'AnimatePaperdoll' missing arg 'paramName'." );
            return;
        }

        PlacedFurniture furn = GetFurniture( command );
        if ( furn == null )
        {
            Debug.LogError( "Script Command 'AnimatePaperdoll' object/furniture not found: "
                            + command.args.Get( "obj" ).stringValue );
            return;
        }

        Animator anim = furn.GetComponentInChildren<Animator>();
        if ( anim == null )
        {
            Debug.LogError( "Script Command 'AnimatePaperdoll' object/furniture does not have Animator component: "
                            + furn.name );
            return;
        }

        events.Add( new AnimatePaperdoll( anim,
                                          command.args.Get( "paramName" ).stringValue,
                                          command.args.Get( "paramType" ).stringValue,
                                          command.args.Get( "paramValue" ) ) );
    }

    private static void DoStartSkippableSection( ICollection<AbstractInstruction> events )
    {
        events.Add( new StartSkippableSection() );
    }

    private static void DoEndSkippableSection( ICollection<AbstractInstruction> events )
    {
        events.Add( new EndSkippableSection() );
    }

    /// <summary>
    /// Same as ShowInstruction but uses the ONBOARDING text style.
    /// </summary>
    private static void DoOnboardingText( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( command.args.ContainsKey( "lockey" ) )
        {
            events.Add( new FlyText( command.args.Get( "lockey" ).stringValue, FlyText.Style.ONBOARDING ) );
        }
        else
        {
            Debug.LogError( "Script Command 'OnboardingText' missing arg 'lockey'." );
        }
    }

    /// <summary>
    /// Enum.Parse here is case-sensitive and throws on an unknown logicType. The new If is both
    /// queued and pushed, so the ElseIf, Else and EndIf that follow can link back to it.
    /// </summary>
    private static void DoLogicalIf( ScriptCommand command, ICollection<AbstractInstruction> events, Stack<LogicalIf> logicStack )
    {
        ScriptCommand.LogicType logStat = (ScriptCommand.LogicType)Enum.Parse( typeof( ScriptCommand.LogicType ),
                                                                               command.args.Get( "logicType" ).stringValue );
        LogicalIf logInstruct = new LogicalIf( logStat, command );
        events.Add( logInstruct );
        logicStack.Push( logInstruct );
    }

    private static void DoLogicalElseIf( ScriptCommand command, ICollection<AbstractInstruction> events, Stack<LogicalIf> logicStack )
    {
        ScriptCommand.LogicType logStat = (ScriptCommand.LogicType)Enum.Parse( typeof( ScriptCommand.LogicType ),
                                                                               command.args.Get( "logicType" ).stringValue );
        LogicalIf logInstruct = logicStack.Peek();
        LogicalElseIf logElseIf = new LogicalElseIf( logStat, command );
        events.Add( logElseIf );
        logInstruct.AddElseIf( logElseIf );
    }

    private static void DoLogicalElse( ICollection<AbstractInstruction> events, Stack<LogicalIf> logicStack )
    {
        // Peek on an empty Stack throws InvalidOperationException, so an Else without an open If
        // aborts the build.
        LogicalIf logInstruct = logicStack.Peek();
        LogicalElse logElse = new LogicalElse();
        events.Add( logElse );
        logInstruct.SetElse( logElse );
    }

    private static void DoLogicalEndIf( ICollection<AbstractInstruction> events, Stack<LogicalIf> logicStack )
    {
        // Pop closes the innermost If, so nested If blocks must each end with their own EndIf; an
        // EndIf with no open If throws InvalidOperationException.
        LogicalIf logInstruct = logicStack.Pop();
        LogicalEndIf logEnd = new LogicalEndIf();
        events.Add( logEnd );
        logInstruct.SetEnd( logEnd );
    }

    /// <summary>
    /// The time defaults to 2 s. If a "random" key is present, whatever its value, the wipe is
    /// built without a style; otherwise "style" is required and is parsed case-sensitively. The
    /// `new StartTransitionWipe` expressions construct the instruction type of that name, not this
    /// method.
    /// </summary>
    private static void StartTransitionWipe( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        float time = 2.0f;
        if ( command.args.ContainsKey( "time" ) )
        {
            time = command.args.Get( "time" ).floatValue;
        }

        if ( command.args.ContainsKey( "random" ) )
        {
            events.Add( new StartTransitionWipe( time ) );
            return;
        }

        if ( !command.args.ContainsKey( "style" ) )
        {
            Debug.LogError( "Script Command 'StartTransitionWipe' missing arg 'style'." );
            return;
        }

        TransitionUtil.WipeStyle style = (TransitionUtil.WipeStyle)Enum.Parse( typeof( TransitionUtil.WipeStyle ), command.args.Get( "style" ).stringValue );
        events.Add( new StartTransitionWipe( time, style ) );
    }

    private static void FinishTransitionWipe( ICollection<AbstractInstruction> events )
    {
        events.Add( new FinishTransitionWipe() );
    }

    /// <summary>
    /// Show and hide share this method; visibility is true only for ShowRoomObject.
    /// </summary>
    private void DoShowHideObject( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "obj" ) )
        {
            Debug.LogError( "Script Command '" + command.type + "' missing arg 'obj'." );
            return;
        }

        PlacedFurniture furn = GetFurniture( command );
        if ( furn == null )
        {
            Debug.LogError( "Script Command '" + command.type + "' object/furniture not found: "
                            + command.args.Get( "obj" ).stringValue );
            return;
        }

        events.Add( new ShowHideRoomObject( furn, command.type == ScriptCommand.InstructionType.ShowRoomObject ) );
    }

    /// <summary>
    /// Unlike the lookup helpers, this checks partIndex against the parts list and logs an error
    /// instead of throwing when it is out of range.
    /// </summary>
    private void DoShowHideRoom( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "partIndex" ) )
        {
            Debug.LogError( "Script Command '" + command.type + "' missing arg 'partIndex'." );
            return;
        }

        int partIndex = command.args.Get( "partIndex" ).intValue;
        if ( partIndex < 0 || partIndex >= parts.Count )
        {
            Debug.LogError( "Script Command '" + command.type + "' has out of range partIndex." );
            return;
        }

        LevelPart part = parts[ partIndex ];
        events.Add( new ShowHideRoom( part, command.type == ScriptCommand.InstructionType.ShowRoom ) );
    }

    private static void DoShowPlayerCards( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "anim" ) )
        {
            Debug.LogError( "Script Command '" + command.type + "' missing arg 'anim'." );
            return;
        }

        events.Add( new ShowPlayerCards( command.args.Get( "anim" ).boolValue ) );
    }

    private static void DoHidePlayerCards( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "justCards" ) )
        {
            Debug.LogError( "Script Command '" + command.type + "' missing arg 'justCards'." );
            return;
        }

        events.Add( new HidePlayerCards( command.args.Get( "justCards" ).boolValue ) );
    }

    /// <summary>
    /// The sound id is optional, but a looping sound must have one so that a later StopSound can
    /// refer to it; volume defaults to 1.
    /// </summary>
    private static void DoPlaySFX( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "sfx" ) )
        {
            Debug.LogError( "Script Command 'PlaySFX' missing arg 'sfx'." );
            return;
        }

        string id = !command.args.ContainsKey( "id" ) ? null : command.args.Get( "id" ).stringValue;

        bool loop = false;
        if ( command.args.ContainsKey( "loop" ) )
        {
            loop = command.args.Get( "loop" ).boolValue;
        }
        if ( loop && string.IsNullOrEmpty( id ) )
        {
            Debug.LogError( "Script Command 'PlaySFX' is looping and missing arg 'id'." );
            return;
        }

        float volume = 1.0f;
        if ( command.args.ContainsKey( "volume" ) )
        {
            volume = command.args.Get( "volume" ).floatValue;
        }

        events.Add( new PlaySFX( command.args.Get( "sfx" ).stringValue, id, volume, loop ) );
    }

    private static void DoStopSFX( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "id" ) )
        {
            Debug.LogError( "Script Command 'StopSFX' missing arg 'id'." );
            return;
        }

        // Stops the sound registered under this id, the one given to an earlier PlaySound.
        events.Add( new StopSFX( command.args.Get( "id" ).stringValue ) );
    }

    /// <summary>
    /// The squad check runs while the script is being built, not when the instruction executes, so
    /// it sees the squad as it is now.
    /// </summary>
    private static void DoAddCardToParty( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        // We need to do a little bit of front end logic to check if the card is unique.
        // Otherwise, the adding card script (where the battle instruction work lives)
        // is going to need to pass negative feedback up somehow.
        // The path we are taking here prevents that transportation of data and disabling
        // of certain battle functionality based on a request.
        bool addable = true;
        if ( !command.args.ContainsKey( "cardid" ) )
        {
            Debug.LogError( "Script Command 'AddCardToParty' missing arg 'cardid'." );
            return;
        }
        // The card level defaults to 1 when no "level" arg is given.
        int level = 1;
        if ( command.args.ContainsKey( "level" ) )
        {
            level = command.args.Get( "level" ).intValue;
        }

        CardPrototype newCardProto = GameManager.DataManager.GetCard(
            command.args.Get( "cardid" ).stringValue, true );

        // Get the player's squad
        GameObject playerSquad = BattleManager.Instance.GetCurrentSquadFor( ArmyType.PLAYER );
        // Only slots 0 to 4 are checked; empty slots are skipped.
        int numSlots = 5;
        // Iterate over all slots
        for ( int i = 0; i < numSlots; i++ )
        {
            // Get the card in this slot
            GameObject sCard = SquadUtils.GetCardAt( playerSquad, i );
            // Skip empty slots
            if ( CardUtils.IsEmpty( sCard ) )
            {
                continue;
            }
            // If the card in the player's squad is unique AND the card to add has the same cardID
            // we got an obvious problem
            if ( newCardProto.cardBase == CardUtils.GetPrototype( sCard ).cardBase
                && newCardProto.unique )
            {
                addable = false;
            }
        }

        // All is well
        if ( addable )
        {
          // When the card is refused, nothing is queued and no error is logged.
          events.Add( new AddCardToSquad(
              ArmyType.PLAYER,
              command.args.Get( "cardid" ).stringValue,
              level ) );
        }
    }

    private void DoDeleteObject( ScriptCommand command, ICollection<AbstractInstruction> events )
    {
        if ( !command.args.ContainsKey( "id" ) )
        {
            Debug.LogError( "Script Command 'DeleteObject' missing arg 'id'." );
            return;
        }

        events.Add( new DestroySceneObject( this, command.args.Get( "id" ).stringValue ) );
    }

    /// <summary>
    /// Each lookup helper works the same way: partIndex defaults to 0, the part's items are
    /// searched in order, and the first exact name match is returned. They return null when nothing
    /// matches or the part slot is null. partIndex must lie within parts, or the List indexer
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public Connection GetConnection( ScriptCommand command )
    {
        int partIndex = 0;
        if ( command.args.ContainsKey( "partIndex" ) )
        {
            partIndex = command.args.Get( "partIndex" ).intValue;
        }
        string connName = command.args.Get( "conn" ).stringValue;

        LevelPart loc = parts[ partIndex ];
        if ( loc != null )
        {
            Connection[] connections = loc.GetConnections();
            foreach ( Connection connection in connections )
            {
                if ( connection.name == connName )
                {
                    return connection;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same lookup as GetConnection, over the part's placed furniture and the "obj" arg.
    /// </summary>
    public PlacedFurniture GetFurniture( ScriptCommand command )
    {
        int partIndex = 0;
        if ( command.args.ContainsKey( "partIndex" ) )
        {
            partIndex = command.args.Get( "partIndex" ).intValue;
        }
        string name = command.args.Get( "obj" ).stringValue;

        LevelPart loc = parts[ partIndex ];
        if ( loc != null )
        {
            PlacedFurniture[] furniture = loc.GetPlacedFurniture();
            foreach ( PlacedFurniture furn in furniture )
            {
                if ( furn.name == name )
                {
                    return furn;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup as GetConnection, over the part's enemy spawns and the "spawn" arg.
    /// </summary>
    public EnemySpawn GetEnemySpawn( ScriptCommand command )
    {
        int partIndex = 0;
        if ( command.args.ContainsKey( "partIndex" ) )
        {
            partIndex = command.args.Get( "partIndex" ).intValue;
        }
        string name = command.args.Get( "spawn" ).stringValue;

        LevelPart loc = parts[ partIndex ];
        if ( loc != null )
        {
            EnemySpawn[] enemySpawns = loc.GetEnemySpawns();
            foreach ( EnemySpawn spawn in enemySpawns )
            {
                if ( spawn.name == name )
                {
                    return spawn;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup as GetConnection, over the part's camera marks and the "mark" arg.
    /// </summary>
    public CameraMark GetCameraMark( ScriptCommand command )
    {
        int partIndex = 0;
        if ( command.args.ContainsKey( "partIndex" ) )
        {
            partIndex = command.args.Get( "partIndex" ).intValue;
        }
        string name = command.args.Get( "mark" ).stringValue;

        LevelPart loc = parts[ partIndex ];
        if ( loc != null )
        {
            CameraMark[] camMarks = loc.GetCameraMarks();
            foreach ( CameraMark cam in camMarks )
            {
                if ( cam.name == name )
                {
                    return cam;
                }
            }
        }
        return null;
    }



    //
    // Points of Interest
    //

    /**
     * Extracts Points of Interest from the part.
     */
    public void AddPointsOfInterest( LevelPart part )
    {
        // GetComponentsInChildren<T>() with no argument skips components on inactive objects, and
        // calling this twice for one part lists its POIs twice.
        poiList.AddRange( part.GetComponentsInChildren<PointOfInterest>() );
    }

    /**
     * Removes the points of interest belonging to the part.
     */
    public void RemovePointsOfInterest( LevelPart part )
    {
        // A null part has no POIs to remove; this also lets Reset-style callers pass null slots
        // safely.
        if ( part == null )
        {
            return;
        }
        var poiArray = part.GetComponentsInChildren<PointOfInterest>();
        foreach ( var poi in poiArray )
        {
            poiList.Remove( poi );
        }
    }

    /// <summary>
    /// Keeps stored part indices in step with the list after a removal, shifting down each index at
    /// or after the removed part. Example: removing index 2 turns 2 into 1 and 3 into 2, and leaves
    /// 0 and 1 alone. If the part is not in the list, IndexOf gives -1, so every index drops by
    /// one.
    /// </summary>
    private void FixupScriptCommands( LevelPart removedPart )
    {
        if ( removedPart == null || script.Count == 0 )
        {
            return;
        }

        // If the removed part comes BEFORE the partIndex in any script command, the index must be fixed.
        // (need to shift DOWN for any indexes that are >= removedPart)
        int removedIdx = parts.IndexOf( removedPart );
        foreach ( var command in script )
        {
            // Commands without a "partIndex" arg are skipped, so they keep relying on the lookup
            // default of 0.
            if ( !command.args.ContainsKey( "partIndex" ) )
            {
                // Some commands have no associated part.
                continue;
            }

            int movedPartIdx = command.args.Get( "partIndex" ).intValue;
            if ( movedPartIdx >= removedIdx )
            {
                --movedPartIdx;
            }
            // Writes the value back even when it is unchanged.
            command.args.AddOrUpdate( "partIndex", movedPartIdx );
        }
    }

    /**
     * This POI is modelled on the bounds of the chosen spawn location.
     *
     * spawnArea: The spawn we want to create a bounds around.
     * height: How far up does the bounds extend from the spawn location.
     * preventTilt: The A* logic needs to know if we don't *want* path adjustment.
     */
    public void CreateSpawnPOI( EnemySpawn spawnArea, float height, bool preventTilt )
    {
        // The POI is made a child of the spawn so that it follows the spawn. Its bounds use the
        // world position at creation time. Example: height 3 and a 2 x 4 spawn footprint give a
        // box centered 3 above the spawn, of size 4 x 6 x 8, reaching from the spawn up to 6 above
        // it.
        GameObject goPOI = new GameObject( "__battlePoi" );
        goPOI.transform.SetParentWithoutTransforming( spawnArea.transform );
        PointOfInterest poi = goPOI.AddComponent<PointOfInterest>();
        poi.eyeGrabRadius = spawnArea.GetGrabRadius();
        // maxPathAngle is set to 0 here and in CreateObjectPOI; what that value means is up to the
        // POI's user.
        poi.maxPathAngle = 0f;
        poi.preventTilt = preventTilt;
        poi.bounds = new Bounds( goPOI.transform.position + new Vector3( 0, height, 0 ),
                                 new Vector3( spawnArea.GetWidth() * 2.0f, height * 2.0f, spawnArea.GetDepth() * 2.0f ) );
        poiList.Add( poi );
    }

    /**
     * Returns the gameobject that has the created POI-- presumably because it will need to be removed by another script command.
     */
    public GameObject CreateObjectPOI( Vector3 loc )
    {
        // The GUID suffix gives each object POI a unique name. With no parent, localPosition
        // equals the world position. The caller keeps the returned object so a later command can
        // destroy it.
        GameObject goPOI = new GameObject( "__objectPoi" + Guid.NewGuid() );
        goPOI.transform.localPosition = loc;
        PointOfInterest poi = goPOI.AddComponent<PointOfInterest>();
        poi.eyeGrabRadius = 999.0f;
        poi.maxPathAngle = 0f;
        poi.preventTilt = false;
        poiList.Add( poi );

        return goPOI;
    }

    /**
     * Removes the last added POI from the list and destroys it in the scene, if there is one.
     */
    public void RemoveLastPOI()
    {
        // Removes only the last entry in poiList and destroys its whole GameObject; an empty list
        // is a no-op.
        if ( poiList.Count > 0 )
        {
            PointOfInterest poi = poiList[ poiList.Count - 1 ];
            poiList.Remove( poi );
            GameObject.DestroyImmediate( poi.gameObject );
        }
    }

    /// <summary>
    /// Collects matches from every part except the excluded one into a single list, in part order;
    /// exclude is compared with Unity's object equality.
    /// </summary>
    public List<Connection> GetMatchingOpenConnections( Connection conn, UnityEngine.Object exclude )
    {
        List<Connection> matches = new List<Connection>();
        foreach ( LevelPart part in parts )
        {
            if ( part != exclude )
            {
                part.GetMatchingOpenConnections( conn, matches );
            }
        }
        return matches;
    }

    public void ApplyRenderSettings()
    {
        // When fog is off, the previous fog density and color remain in RenderSettings untouched.
        RenderSettings.ambientLight = ambientColor;
        RenderSettings.fog = useFog;
        if ( useFog )
        {
            RenderSettings.fogDensity = fogDensity;
            RenderSettings.fogColor = fogColor;
        }
    }

    public void ApplyFurnitureSettings()
    {
        // Walks the parts from last to first and lets each part apply its own furniture settings.
        int partIdx = parts.Count;
        while ( --partIdx >= 0 )
        {
            parts[ partIdx ].ApplyFurnitureSettings();
        }
    }

    public void ApplySkybox()
    {
        // Only the first object found with the "Skybox" tag is destroyed. The new one is placed at
        // Camera.main's position using the prefab's local rotation, so a main camera must exist
        // when skybox is set.
        GameObject existingSkyBox = GameObject.FindGameObjectWithTag( "Skybox" );
        if ( existingSkyBox != null )
        {
            GameObject.DestroyImmediate( existingSkyBox );
        }
        if ( skybox != null )
        {
            GameObject.Instantiate( skybox, Camera.main.transform.position, skybox.transform.localRotation );
        }
    }
}
