/*
 * Shows a speech bubble through TextFXManager.BubbleText and then either finishes at once or, when
 * wait is set, stays RUNNING until the returned waiter reports Triggered. The constructor stores
 * the bubble settings and loads the optional sound clip from Resources once. Execute starts the
 * bubble, and Update polls the waiter on each call.
 */
using UnityEngine;

public class FlyDialogText : AbstractInstruction
{
    public FlyDialogText(string textKey, string npcIcon, bool wait, float typeTime, float lifeTime, string speechTags = "", string speechConditionTags = "", string sfx = null)
    {
        this.textKey = textKey;
        this.npcIcon = npcIcon;
        this.wait = wait;
        this.typeTime = typeTime;
        this.lifeTime = lifeTime;
        this.speechTags = speechTags;
        this.speechConditionTags = speechConditionTags;
        // A null sfx leaves the clip null. A name that loads nothing, or loads something other
        // than an AudioClip, also yields null through the as cast.
        if (sfx != null)
        {
            this.sfx = Resources.Load(sfx) as AudioClip;
        }
    }

    public override void Execute()
    {
        string icon = npcIcon;
        if (!wait)
        {
            TextFXManager.BubbleText(textKey,icon, typeTime, lifeTime,speechTags,speechConditionTags, sfx: sfx);
            state = ActivityScriptSequencer.SequenceState.COMPLETED;
        }
        else
        {
            // The waiter is kept only on this branch, so Update does nothing for bubbles that do
            // not wait.
            waiter = TextFXManager.BubbleText(textKey, icon, typeTime, lifeTime, speechTags, speechConditionTags, sfx: sfx);
            state = ActivityScriptSequencer.SequenceState.RUNNING;
        }
    }

    public override void Update()
    {
        if (waiter != null && state != ActivityScriptSequencer.SequenceState.COMPLETED)
        {
            if (waiter.Triggered)
            {
                state = ActivityScriptSequencer.SequenceState.COMPLETED;
            }
        }
    }

    private string textKey;
    private string npcIcon;
    private bool wait;
    private float typeTime;
    private float lifeTime;
    private string speechTags;
    private string speechConditionTags;
    private AudioClip sfx;
    private TextDialogFrame.WaitForBubbleText waiter;
}
