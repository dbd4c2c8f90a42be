/*
 * Plays a cutscene Animation once and reports when it stops. Update polls isPlaying while _Playing
 * is set and sends the message given to OnFinished to its target a single time. OnTime attaches an
 * AnimationEvent to the clip at a given time, routed through an added MessageForward component.
 */
using UnityEngine;

public class UICutscene3DObject : MonoBehaviour
{
	public Camera 		_Camera;
	public Animation	_Animation;

	private AnimationState 	_AnimationState	= null; 
	private GameObject 		_OnFinished 	= null;
	private string 			_OnFinsihedMessage;
	private bool 			_Playing 		= false;

	public void Play()
	{
		// Play is ignored while a run is in progress, so the animation is not restarted midway.
		if (_Playing == true)
			return;	
	
		_Animation.Play ();
		_Playing = true;
	}

	private void SetAnimationState()
	{
		if (_AnimationState != null)
			return;
	
		// Takes only the first state of the Animation; its length is what negative times in OnTime
		// count back from.
		foreach (AnimationState state in _Animation)
		{
			_AnimationState = state;
			break;
		}
	}

	private void Update () 
	{
		if (_Playing == false)
			return;
			
		// Once the animation stops, _Playing is cleared and the callback fires once.
		if ( _Animation.isPlaying == false)
		{
			_Playing = false;
			OnFinishCallback ();
		}
	}
	
	private void OnFinishCallback ()
	{
		// RequireReceiver makes Unity log an error when the target has no matching method.
		_OnFinished.SendMessage(_OnFinsihedMessage, SendMessageOptions.RequireReceiver);
	}
	
	public void OnFinished (GameObject target, string message)
	{
		_OnFinished = target;
		_OnFinsihedMessage = message;
	}

	public void OnTime(GameObject target, string message, float time)
	{
		SetAnimationState ();
		if (_AnimationState == null)
			return;
			
			
		// One MessageForward is added per call, and each holds its own message and target.
		MessageForward 	forward 		= _Animation.gameObject.AddComponent<MessageForward>();
						forward._Message = message;
						forward._Target = target;

		AnimationEvent 	animationEvent 	= new AnimationEvent();
						animationEvent.functionName = forward.GetBaseMessage();
                        animationEvent.messageOptions = SendMessageOptions.RequireReceiver;
						// A negative time counts back from the end; with a 3 second clip, -0.5
						// places the event at 2.5 seconds.
						animationEvent.time = ( time < 0f ? _AnimationState.length + time : time);
		
		_Animation.clip.AddEvent( animationEvent );
	}
}
