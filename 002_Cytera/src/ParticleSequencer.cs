/*
 * Drives one legacy particle emitter through a delay, an emitting period and a drain. It starts
 * emitting after BeginSleepTime seconds, stops Duration seconds later, and sets the ShouldDestroy
 * flag once no particles remain; it does not destroy anything itself. OnEnable restarts the cycle.
 */
using UnityEngine;

public class ParticleSequencer : MonoBehaviour 
{
    private float mInitTimeStamp = -1f;
    public float Duration;

    private bool mShouldDestroy = false;
    public bool ShouldDestroy()
    {
        return mShouldDestroy;
    }

    private bool mFinished = false;

    void OnEnable()
    {
        mShouldDestroy = false;
        mFinished = false;

        particleEmitter.emit = false;
        mInitTimeStamp = Time.time;
    }

	// Use this for initialization
	void Awake () {

	}

    public float BeginSleepTime;
	
	// Update is called once per frame
	void Update () 
	{
        if (!mFinished)
        {
        	// Example: a BeginSleepTime of 0.5 and a Duration of 2 start emission after 0.5 s and
        	// stop it after 2.5 s.
        	if (!particleEmitter.emit && (Time.time - mInitTimeStamp) > BeginSleepTime )
	        {
                particleEmitter.emit = true;
	        }
	        else if (particleEmitter.emit && (Time.time - mInitTimeStamp - BeginSleepTime) > Duration)
            {
                particleEmitter.emit = false;
                mFinished = true;
            }
        }
        else if (!mShouldDestroy && particleEmitter.particleCount == 0)
        {
            mShouldDestroy = true;
        }
	}
}
