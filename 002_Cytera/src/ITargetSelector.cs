using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks one target for the acting card out of a list of candidates; null when none fits.
/// </summary>
public interface ITargetSelector
{
    GameObject SelectTarget(GameObject actor, List<GameObject> targetList);
}
