/*
 * Serializable pairing of a part name with a float weight.
 */
using UnityEngine;
using System;

[Serializable]
public class PartChance
{
    public string partName;
    public float weight;
}
