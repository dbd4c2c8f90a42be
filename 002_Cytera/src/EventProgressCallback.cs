using UnityEngine;

public class EventProgressCallback : MonoBehaviour
{
	[System.NonSerialized, HideInInspector]
	public ES_BaseEntry eventSequencer; // a reference to the base entry sent and the event is fired (NOTE this can be null)

	public void Progress()
	{
		// eventSequencer may be null, as its own comment says, and this call has no null check.
		eventSequencer.Finish();
	}

	public void SetGuid(System.Guid guid)
	{

	}
}
