/*
 * A script step that stays running until the player taps or clicks, optionally requiring the press
 * to land on a named scene object; Execute must run first so that object is looked up.
 */
using UnityEngine;

public class RequireClick : AbstractInstruction{
    private readonly string id;
    private GameObject clickObject;

    public RequireClick(string id) {
	    this.id = id;
	}
	
	public override void Execute() {
		this.state = ActivityScriptSequencer.SequenceState.RUNNING;

        // With a null id, a press anywhere completes the step.
        if (id != null) {
            clickObject = GameObject.Find(id);
            if (clickObject == null) {
                AbstractInstruction.FatalError("RequireClick references a non-existing id: " + id);
            }
        }
    }
	
	public override void Update () {
		if(Input.touches.Length > 0 || Input.GetMouseButtonDown(0)){
            // Without a collider the object cannot be hit-tested, so any press completes the step.
            if (clickObject == null || !clickObject.collider) {
                this.state = ActivityScriptSequencer.SequenceState.COMPLETED;
                return;
            } else {
                // The first touch wins over the mouse, and any held touch counts, not only a new
                // one.
                Vector3 position = Input.touches.Length > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(position);
                RaycastHit hit;
                if (clickObject.collider && clickObject.collider.Raycast(ray, out hit, Camera.main.farClipPlane)) {
                    this.state = ActivityScriptSequencer.SequenceState.COMPLETED;
                    return;
                }
            }
		}
	}
}
