/*
 * Sets the turn speed on the camera rig's path mover and adds a point of interest at a transform's
 * position plus an offset, completing immediately.
 */
using UnityEngine;

using Cytera.Core;
using Cytera.MobileNetwork;

public class AddScenePOI : AbstractInstruction
{
    private Level level;
    private Transform locationTransform;
    private Vector3 poiOffset;
    private float turnSpeed;
    
    public AddScenePOI(Level level, Transform location, Vector3 poiOffset, float turnSpeed)
    {
        locationTransform = location;
        this.poiOffset = poiOffset;
        this.level = level;
        this.turnSpeed = turnSpeed;
    }
    
    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        SimplePathMover mover = Camera.main.transform.root.GetComponentInChildren<SimplePathMover>();
        mover.turnVelocityDegrees = turnSpeed;
        level.CreateObjectPOI(locationTransform.position + poiOffset);
    }

    /// <summary>
    /// Left empty because Execute already marks completion, so the sequencer removes this
    /// instruction without ever calling Update.
    /// </summary>
    public override void Update()
    {
    }
}
