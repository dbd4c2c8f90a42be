/*
 * Adds nothing to the two-button dialog and exists only as its own type.
 */
using UnityEngine;

public class MissionPausedDialogComponent : TwoButtonConstructedComponent {}
