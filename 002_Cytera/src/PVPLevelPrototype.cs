/*
 * Holds the data for one PVP level: image, title, reward key and loss factor.
 */
using UnityEngine;

public class PVPLevelPrototype : BaseLevelPrototype
{
    public string image;
    public string title;
    public string reward;
    public float lossFactor;
}
