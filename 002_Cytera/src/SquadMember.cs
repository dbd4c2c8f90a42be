/*
 * Records which squad object and slot a card belongs to; Init must run before Start, which throws
 * otherwise.
 */
using System;
using UnityEngine;

public class SquadMember : MonoBehaviour
{
    public GameObject squad;
    public int slot;
    private bool initialized;

    public void Init(GameObject squad, int slot)
    {
        this.initialized = true;
        this.squad = squad;
        this.slot = slot;
    }

    private void Start()
    {
        if (!this.initialized)
        {
            throw new ApplicationException("not initialized");
        }
    }
}
