using UnityEngine;
using Cytera.Core;

/// <summary>
/// Changes the raycast threshold for the camera. This will force the camera to
/// stop at a certain height independent of terrain contact. This should be used if graphically
/// the camera intersects oddly or it otherwise just look bad.
/// </summary>
public class ChangeCameraHeight : AbstractInstruction
{
    private readonly float _height;

    public ChangeCameraHeight( float height ) 
    {
        _height = height;
    }
    
    public override void Execute()
    {
        state  = ActivityScriptSequencer.SequenceState.COMPLETED;
        // This is a static field, so the height applies to every SimplePathMover and lasts until
        // it is changed again.
        SimplePathMover.clampedHeight = _height;
    }
}
