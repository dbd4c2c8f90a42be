/// <summary>
/// Queues a ProgressIndicatorEvent with a duration and a localisation key. Without waitForFinish it
/// completes at once. Otherwise it records Time.time, and Update completes once at least time
/// seconds have passed; for example, time 3 started at 10.0 completes on the first Update at or
/// after 13.0.
/// </summary>
public class ProgressIndicator : AbstractInstruction
{
	public ProgressIndicator(float time,string locKey,bool waitForFinish)
    {
        this.time = time;
        this.locKey = locKey;
        this.waitForFinish = waitForFinish;
    }

    public override void Execute()
    {
        if(!waitForFinish)
            state = ActivityScriptSequencer.SequenceState.COMPLETED;
        else
        {
            state = ActivityScriptSequencer.SequenceState.RUNNING;
            startTime = UnityEngine.Time.time;
        }

        GameManager.EventManager.QueueEvent(new ProgressIndicatorEvent(time, locKey));
    }

    public override void Update()
    {
        if(UnityEngine.Time.time - startTime >= time)
        {
            state = ActivityScriptSequencer.SequenceState.COMPLETED;
        }
    }

    private float time;
    private string locKey;
    private bool waitForFinish;
    private float startTime;
    
}
