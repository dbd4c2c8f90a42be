/*
 * Turns the main camera's path mover toward a yaw angle at a set turn speed and stays RUNNING
 * until an AStarRotateCompleteEvent arrives. Execute registers OnComplete and sets and enables the
 * override direction; OnComplete detaches itself and completes.
 */
using UnityEngine;

public class RotateCamera : AbstractInstruction {

    public RotateCamera(int angle, float turnSpeed)
    {
        _angle = angle;
        _turnSpeed = turnSpeed;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.RUNNING;

        GameManager.EventManager.AddListener<AStarRotateCompleteEvent>(OnComplete);
        Transform cameraTransform = Camera.main.transform.root;
        _mover = cameraTransform.GetComponent<SimplePathMover>();
        _mover.turnVelocityDegrees = _turnSpeed;

        Quaternion euler;
        euler = new Quaternion();
        euler.eulerAngles = new Vector3(0, _angle, 0);
        // The target is the forward vector rotated about the vertical axis. For example, an angle
        // of 90 gives (1,0,0) before ApplyTilt.
        _mover.overrideDirection = _mover.ApplyTilt(euler * new Vector3(0, 0, 1)).normalized;   //apply tilt and noise
        _mover.shouldOverrideDirection = true;
    }

    public override void Update()
    {
    }

    private bool OnComplete(AStarRotateCompleteEvent evt)
    {
        GameManager.DetachListener<AStarRotateCompleteEvent>(OnComplete);
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        return false;
    }

    /// <summary>
    /// Skipping after Execute clears the override and completes through the same handler. Before
    /// Execute there is no mover, so the base Skip runs.
    /// </summary>
    public override void Skip()
    {
        if (_mover != null)
        {
            _mover.shouldOverrideDirection = false;
            OnComplete(null);
        }
        else
        {
            base.Skip();
        }
    }

    private readonly int _angle;
    private readonly float _turnSpeed;
    private SimplePathMover _mover;
}
