/*
 * Plays a tap animation, then calls a callback once a given delay has passed, checking the time
 * each frame.
 */
using UnityEngine;
using Cytera.Core;

public class LoopDropTreasureComponent : MonoBehaviour {

    public Animator	AnimatorComponent;
	
	private float _TriggerCompleteTimeStamp = -1f;
	private AnimationCompleteCallback _onAnimationComplete;
	
	// Update is called once per frame
	void Update () {
        // -1 means no callback is pending; it is reset before invoking so each Tap fires the
        // callback once.
        if((_TriggerCompleteTimeStamp != -1f) && Time.time > _TriggerCompleteTimeStamp )
		{
			_TriggerCompleteTimeStamp = -1f;
			_onAnimationComplete.Invoke();
		}
	}
	
    public void Tap(float delay, AnimationCompleteCallback onAnimationComplete)
    {
		_onAnimationComplete = onAnimationComplete;
		AnimatorComponent.SetBool("Tap", true);
        _TriggerCompleteTimeStamp = Time.time + delay;
    }
}
