using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

/// <summary>
/// Sits on the camera rig's root and walks it through the level. The foot location follows the
/// waypoints of an A* path at speed; the rig turns at turnVelocityDegrees toward an override
/// direction (RotateCamera), else toward a point of interest that grabs the eye, else along the
/// way ahead. The end of a path raises AStarPathCompleteEvent, the end of an override turn
/// AStarRotateCompleteEvent.
/// </summary>
public class SimplePathMover : MonoBehaviour
{
    /// <summary>
    /// Camera height set by the level script (ChangeCameraHeight), kept whatever the ground below;
    /// 0 keeps the rig at the foot location's height. Shared by every mover.
    /// </summary>
    public static float clampedHeight;

    public float speed = AStarTo.DEFAULT_MOVE_SPEED;
    public float turnVelocityDegrees = AStarTo.DEFAULT_TURN_SPEED;

    /// <summary>
    /// How far the view looks down below the horizon while walking.
    /// </summary>
    public float tiltDegrees = 10f;

    public Vector3 footLocation;
    public Vector3 overrideDirection;
    public bool shouldOverrideDirection;

    private List<Vector3> _waypoints;
    private int _nextWaypoint;

    /// <summary>
    /// The level whose points of interest draw the view.
    /// </summary>
    public Level Level { get; set; }

    /// <summary>
    /// Starts walking the path from its first waypoint; null stops where the rig stands.
    /// </summary>
    public void SetPath(Pathfinding.Path path)
    {
        _waypoints = path != null ? path.vectorPath : null;
        _nextWaypoint = 0;
    }

    /// <summary>
    /// The same heading, looking tiltDegrees down.
    /// </summary>
    public Vector3 ApplyTilt(Vector3 direction)
    {
        Vector3 flat = new Vector3(direction.x, 0f, direction.z).normalized;
        float tilt = tiltDegrees * Mathf.Deg2Rad;
        return flat * Mathf.Cos(tilt) + Vector3.down * Mathf.Sin(tilt);
    }

    /// <summary>
    /// Keeps the current heading and looks down at once, after the rig has been placed by hand.
    /// </summary>
    public void ForceTilt()
    {
        transform.rotation = Quaternion.Euler(tiltDegrees, transform.localEulerAngles.y, 0f);
    }

    private void Awake()
    {
        // The rig stays where the scene put it until a script moves it.
        footLocation = transform.position;
    }

    private void Update()
    {
        Vector3 travel = Walk();

        Vector3 position = footLocation;
        if (clampedHeight != 0f)
        {
            position.y = clampedHeight;
        }
        transform.position = position;

        if (shouldOverrideDirection)
        {
            if (TurnToward(overrideDirection))
            {
                shouldOverrideDirection = false;
                GameManager.EventManager.QueueEvent(new AStarRotateCompleteEvent());
            }
            return;
        }

        PointOfInterest poi = FindEyeGrabber();
        if (poi != null)
        {
            Vector3 toPoi = PoiCenter(poi) - position;
            TurnToward(poi.preventTilt ? new Vector3(toPoi.x, 0f, toPoi.z) : ApplyTilt(toPoi));
        }
        else if (travel != Vector3.zero)
        {
            TurnToward(ApplyTilt(travel));
        }
    }

    /// <summary>
    /// Moves the foot one frame along the path and returns the direction walked (zero when idle).
    /// </summary>
    private Vector3 Walk()
    {
        if (_waypoints == null)
        {
            return Vector3.zero;
        }

        float stepLeft = speed * Time.deltaTime;
        Vector3 start = footLocation;
        while (_nextWaypoint < _waypoints.Count)
        {
            Vector3 toWaypoint = _waypoints[_nextWaypoint] - footLocation;
            float distance = toWaypoint.magnitude;
            if (distance > stepLeft)
            {
                footLocation += toWaypoint * (stepLeft / distance);
                return footLocation - start;
            }
            footLocation = _waypoints[_nextWaypoint++];
            stepLeft -= distance;
        }

        _waypoints = null;
        GameManager.EventManager.QueueEvent(new AStarPathCompleteEvent());
        return footLocation - start;
    }

    /// <summary>
    /// The nearest point of interest whose eye grab radius reaches the foot location, or null.
    /// </summary>
    private PointOfInterest FindEyeGrabber()
    {
        if (Level == null)
        {
            return null;
        }

        PointOfInterest nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (PointOfInterest poi in Level.poiList)
        {
            float distance = (PoiCenter(poi) - footLocation).magnitude;
            if (distance <= poi.eyeGrabRadius && distance < nearestDistance)
            {
                nearest = poi;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Spawn points of interest have bounds; object ones only a position.
    /// </summary>
    private static Vector3 PoiCenter(PointOfInterest poi)
    {
        return poi.bounds.size == Vector3.zero ? poi.transform.position : poi.bounds.center;
    }

    /// <summary>
    /// Turns yaw and pitch one frame toward the direction; true once it is reached.
    /// </summary>
    private bool TurnToward(Vector3 direction)
    {
        Vector3 euler = transform.rotation.eulerAngles;
        float flat = new Vector3(direction.x, 0f, direction.z).magnitude;
        float targetYaw = flat > 0f ? Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg : euler.y;
        float targetPitch = -Mathf.Atan2(direction.y, flat) * Mathf.Rad2Deg;
        float maxStep = turnVelocityDegrees * Time.deltaTime;

        float yaw = StepAngle(euler.y, targetYaw, maxStep);
        float pitch = StepAngle(euler.x, targetPitch, maxStep);
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);

        return yaw == targetYaw && pitch == targetPitch;
    }

    /// <summary>
    /// Moves current toward target the short way round by at most maxStep degrees; returns target
    /// itself once within reach.
    /// </summary>
    private static float StepAngle(float current, float target, float maxStep)
    {
        float delta = ((target - current) % 360f + 540f) % 360f - 180f;
        if (Mathf.Abs(delta) <= maxStep)
        {
            return target;
        }
        return current + Mathf.Sign(delta) * maxStep;
    }
}
