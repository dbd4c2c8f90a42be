/*
 * Destroys its GameObject once the child particle emitters, and the ParticleSystems when
 * _IncParticleSystem is set, have each been seen running and then died out. Awake collects them,
 * and mParticleUseList holds one used flag per emitter followed by one per system. Update marks
 * newly running ones each frame and every 0.2 seconds drops finished ones. It destroys the object
 * when both lists are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleCleanup : MonoBehaviour 
{
	/// <summary>
	/// Flag layout: with 3 emitters and 2 systems, flags 0 to 2 belong to the emitters and system
	/// gg uses flag 3 + gg.
	/// </summary>
	private List<bool> mParticleUseList = new List<bool>();

    /// <summary>
    /// This is read in Awake, so it has to be set before the component wakes, for example in the
    /// inspector.
    /// </summary>
    public bool _IncParticleSystem = false;
	
	/// <summary>
	/// Stays -1 when systems are not included, so the first Update already passes the 0.2 second
	/// check.
	/// </summary>
	private float mLastCheckTimeStamp = -1;
    private List<ParticleEmitter> mParticleList = null;
    private List<ParticleSystem> mParticleSystemList = null;
	private int mParticleUseCount = 0;

	// Use this for initialization
	void Awake () 
	{
        if (mParticleList == null) mParticleList = new List<ParticleEmitter>();
        if (mParticleSystemList == null && _IncParticleSystem ) mParticleSystemList = new List<ParticleSystem>();

        foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>())
		{
			mParticleList.Add(emitter);
			mParticleUseList.Add(false);
		}

        if (_IncParticleSystem)
        {
            foreach (ParticleSystem emitter in GetComponentsInChildren<ParticleSystem>())
            {
                mParticleSystemList.Add(emitter);
                mParticleUseList.Add(false);
            }

            mLastCheckTimeStamp = Time.time;
        }
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mParticleUseCount < mParticleUseList.Count)
		{
            int i = 0;
            for (i = 0; i < mParticleList.Count; i++)
			{
				if (mParticleList[i].emit && !mParticleUseList[i])
				{	
					mParticleUseList[i] = true;
					mParticleUseCount++;
				}
			}

            if (_IncParticleSystem)
            {
                for (int gg = 0; gg < mParticleSystemList.Count; gg++)
                {
                    // After the emitter loop, i equals the emitter count, which is the offset of
                    // the system flags.
                    if (mParticleSystemList[gg].IsAlive() && !mParticleUseList[i + gg])
                    {
                        mParticleUseList[gg + i] = true;
                        mParticleUseCount++;
                    }
                }
            }
				
		}

        if ((Time.time - mLastCheckTimeStamp) > 0.2f)
        {
            mLastCheckTimeStamp = Time.time;

            int i = 0;
            for (i = 0; i < mParticleList.Count; i++)
            {
                if (mParticleList[i].emit && !mParticleUseList[i])
                {
                    mParticleUseList[i] = true;
                }

                // An emitter is removed only if it was seen emitting and has now stopped with no
                // live particles. One that never started stays in the list.
                if (!mParticleList[i].emit && mParticleList[i].particleCount == 0 && mParticleUseList[i])
                {
                    mParticleList.RemoveAt(i);
                    mParticleUseList.RemoveAt(i);
                    // Steps back so that the element shifted into slot i is checked next.
                    i--;
                }
            }
            
            if (_IncParticleSystem)
            {
                for (int gg = 0; gg < mParticleSystemList.Count; gg++)
                {
                    if (mParticleSystemList[gg].enableEmission && !mParticleUseList[gg + i])
                    {
                        mParticleUseList[gg + i] = true;
                    }

                    if (!mParticleSystemList[gg].IsAlive() && mParticleUseList[gg + i])
                    {
                        mParticleSystemList.RemoveAt(gg);
                        mParticleUseList.RemoveAt(gg + i);
                        gg--;
                    }
                }
            }

            if (mParticleList.Count == 0 && (!_IncParticleSystem || mParticleSystemList.Count == 0) )
            {
                Destroy(this.gameObject);
            }
        }
	}
}
