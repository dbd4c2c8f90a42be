/*
 * Moves the main camera's root transform to a point and sets its yaw to the given angle with no
 * pitch or roll. It then gives the SimplePathMover the same foot location and forces its tilt,
 * completing immediately.
 */
using UnityEngine;

public class PlaceCameraAt : AbstractInstruction
{
    public PlaceCameraAt(Vector3 point, int angle )
    {
        _point = point;
        _angle = angle;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;

        Transform cameraTransform = Camera.main.transform.root;
        cameraTransform.localPosition = _point;
        cameraTransform.localEulerAngles = new Vector3(0,_angle,0);
        SimplePathMover mover = cameraTransform.GetComponent<SimplePathMover>();
        mover.footLocation = _point;
        mover.ForceTilt();
    }

    private Vector3 _point;
    private int _angle;
}
