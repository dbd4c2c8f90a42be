using UnityEngine;
using Cytera.Core;

/// <summary>
/// Activates an animation on a game object.
/// You have the option to wait for completion of the animation before continuing 
/// on in the instruction profile.
/// 
/// Note that for this to work an animation must be added the the animation script
/// and the name of the animation must match whatever you pass in to the constructor.
/// </summary>
public class AnimateModel : AbstractInstruction
{
    private Animation   anim;
    private string      animationName;
    private bool        waitForComplete;

    private string      modelId;

    public AnimateModel(Animation anim, string animationName, bool waitForComplete = false)
    {
        this.waitForComplete = waitForComplete;
        this.animationName = animationName;
        this.anim = anim;
    }

    public AnimateModel(string modelId, string animationName, bool waitForComplete = false)
    {
        this.waitForComplete = waitForComplete;
        this.animationName = animationName;
        this.modelId = modelId;
    }

    public override void Execute()
    {
        // Without waitForComplete the step finishes here. With it, the step stays RUNNING until
        // the AnimationComplete callback runs.
        state = waitForComplete ? ActivityScriptSequencer.SequenceState.RUNNING : ActivityScriptSequencer.SequenceState.COMPLETED;
        
        // we need to find the animation if the id was passed. This gets around timing issues with the model not yet being created.
        if (anim == null)
        {
            GameObject modelGO = GameObject.Find(modelId);
            if (modelGO == null)
            {
                FatalError("AnimateModel references a non-existing id: " + modelId);
                return;
            }


            anim = modelGO.GetComponentInChildren<Animation>();

            if (anim == null)
            {
                FatalError("AnimateModel references an object that has no animation component: " + modelId);
                return;
            }
        }

        // Any AnimationComplete left on the object is removed immediately, so the one added below
        // is the only one reporting to this step.
        AnimationComplete ac = anim.gameObject.GetComponent<AnimationComplete>();
        if (ac != null)
        {
            Object.DestroyImmediate(ac);
        }

        // Play returns false when no clip has this name.
        bool animationStarted = anim.Play(animationName);
        if (!animationStarted)
        {
            GameLog.LogAlways("Unable to play animation: " + animationName);
        }

        if (waitForComplete)
        {
            if (animationStarted)
            {
                anim.gameObject.AddComponent<AnimationComplete>().SetCallback(AnimationComplete);
            }
            else
            {
                // If the animation didn't play, then just skip it.
                AnimationComplete();
            }
        }
    }

    private void AnimationComplete()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }

    /// <summary>
    /// Empty, so completion comes only from the callback.
    /// </summary>
    public override void Update()
    {
    }
}
