/*
 * Instruction that stops the sound on the GameObject named by id and destroys that object shortly
 * after; a missing object or audio source raises FatalError.
 */
using UnityEngine;

public class StopSFX : AbstractInstruction
{
	private string _id;

	public StopSFX(string id)
	{
		_id = id;
	}

	public override void Execute()
	{
		state = ActivityScriptSequencer.SequenceState.COMPLETED;
		GameObject audioObject = GameObject.Find(_id);
		if (audioObject == null || audioObject.audio == null)
		{
			FatalError("StopSFX references invalid id: " + _id);
			return;
		}
		audioObject.audio.Stop();
		Object.Destroy(audioObject, 0.01f);
	}

	public override void Update()
	{}
}
