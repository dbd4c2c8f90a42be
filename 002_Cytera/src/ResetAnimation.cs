/*
 * Finds a scene object by name, takes the first Animation on it or its children, and poses it at
 * the start of a named clip. The clip state is enabled at full weight, set to normalised time 0,
 * sampled once and then disabled, so the pose is applied without the clip continuing to play.
 */
using UnityEngine;

public class ResetAnimation : AbstractInstruction
{
    public ResetAnimation(string id, string animationName)
    {
        this.animationName = animationName;
        this.id = id;
    }

    public override void Execute()
    {
        GameObject referenced = GameObject.Find(id);
        if (referenced == null)
        {
            FatalError("ResetAnimation references a non-existing id: " + id);
            return;
        }

        Animation anim = referenced.GetComponentInChildren<Animation>();
        if (anim == null)
        {
            FatalError("ResetAnimation references an object that has no animation component: " + id);
            return;
        }

        AnimationState animationState = anim[animationName];
        animationState.enabled = true;
        animationState.weight = 1;
        animationState.normalizedTime = 0;
        anim.Sample();
        animationState.enabled = false;

        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }

    string id;
    string animationName;

}
