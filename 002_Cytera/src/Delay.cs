using UnityEngine;

/// <summary>
/// Instructs the sequencer to delay until a certain amount of time has passed before continuing on with the 
/// rest of the script.
/// </summary>
public class Delay : AbstractInstruction
{
    private readonly float _seconds;

    private float _delayUntil;

    public Delay(float seconds)
    {
       _seconds = seconds;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.RUNNING;
        // The wait is measured from when the step starts, not when it was queued. Delay(0.75f)
        // started at t=10 completes on the first frame at or after t=10.75.
        _delayUntil = Time.time + _seconds;
    }
    

    public override void Update()
    {
        if (Time.time >= _delayUntil)
        {
            state = ActivityScriptSequencer.SequenceState.COMPLETED;
        } 
    }
}
