/*
 * Moves the main camera's root object to a world position along an A* path and reports completion
 * to the sequencer. Execute subscribes to the path-complete event and calls the level's nav mesh
 * check. It then asks the root's Seeker for a path from the mover's foot location and sets the
 * mover's speeds, and PathCalculated hands the finished path to the mover. The instruction stays
 * RUNNING until the path-complete event arrives, the timeout fires in Update, or Skip is called,
 * and each of these exits marks it COMPLETED.
 */
using UnityEngine;

using Cytera.Core;


public class AStarTo : AbstractInstruction
{
    public const float AstarTimeout = 10; // in seconds
    public const float DEFAULT_TURN_SPEED = 90;
    public const float DEFAULT_MOVE_SPEED = 10;
    
    
    private Vector3     _position;
    private Transform   _handle;
    private Level       _level;
    private float       _turnSpeed;
    private float       _moveSpeed;
    private float       _startTime;
    private SimplePathMover _mover;

    public AStarTo(Vector3 position, Level level, float turnSpeed = DEFAULT_TURN_SPEED, float moveSpeed = DEFAULT_MOVE_SPEED)
    {
        _position = position;
        _level = level;
        _turnSpeed = turnSpeed;
        _moveSpeed = moveSpeed;
    }

    public override void Execute()
    {
        base.Execute();
            
        GameManager.EventManager.AddListener<AStarPathCompleteEvent>(OnPathComplete, EventManager.Priority.DEFAULT);    
        _level.CheckNavMesh(false);
        _handle = Camera.main.transform.root;
        _mover = _handle.GetComponent<SimplePathMover>();
        _handle.GetComponent<Seeker>().StartPath(_mover.footLocation, _position, PathCalculated);
        _startTime = Time.time;
        _mover.speed = _moveSpeed;
        _mover.turnVelocityDegrees = _turnSpeed;

    }
    
    public override void Update()
    {
        // Example: if Execute ran at Time.time 3.0, this gives up on the first frame after 13.0,
        // clearing the mover's path and dropping the listener so a late completion event no longer
        // reaches this instruction.
        if(Time.time > _startTime + AstarTimeout) // provide a safety in case we don't reach our destination for some reason.
        {
            _mover.SetPath(null);
            GameManager.DetachListener<AStarPathCompleteEvent>(OnPathComplete);
            state = ActivityScriptSequencer.SequenceState.COMPLETED;
        }
    }

    void PathCalculated( Pathfinding.Path path )
    {
        _mover.SetPath(path);
    }

    bool OnPathComplete(AStarPathCompleteEvent evt)
    {
        GameManager.DetachListener<AStarPathCompleteEvent>(OnPathComplete);
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        return false;
    }
    
    public override void Skip()
    {
        // A* might not be complete
        if( state == ActivityScriptSequencer.SequenceState.RUNNING )
        {
            _mover.SetPath( null );
            GameManager.DetachListener<AStarPathCompleteEvent>(OnPathComplete);
        }
        
        // Otherwise this is just a execute state.
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }
}
