/*
 * Opens or closes a connection's door by animation, queues the door's sound clip map when it has
 * one, and completes at once.
 */
using UnityEngine;

using Cytera.Core;
using Cytera.MobileNetwork;

public class AnimateDoor : AbstractInstruction
{
    private Connection conn;
    private bool open;

    public AnimateDoor(Connection conn, bool open)
    {
        this.conn = conn;
        this.open = open;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;

        Animation anim = conn.doorNode.GetComponentInChildren<Animation>();

        if (anim != null)
        {
            // With one clip, opening plays it, and closing rewinds, samples and stops, which snaps
            // the door to the clip's first frame.
            if (anim.GetClipCount() == 1)
            {
                if (open)
                {
                    anim.Play();
                }
                else
                {
                    anim.Rewind();
                    anim.Sample();
                    anim.Stop();
                }
            }
            else
            {
                // With several clips, the first animation state is used for opening and the second
                // for closing; with no clips the loop finds nothing and no animation plays.
                int i = 0;
                foreach (AnimationState state in anim)
                {
                    if (open && i == 0)
                    {
                        anim.clip = state.clip;
                        anim.Play();
                        break;
                    }

                    if (!open && i == 1)
                    {
                        anim.clip = state.clip;
                        anim.Play();
                        break;
                    }

                    i++;
                }
            }
        }

        // wall handle SFX
        AudioClipMapContainer sfxContainer = conn.doorNode.GetComponentInChildren<AudioClipMapContainer>();
        // The sound is queued whether or not an animation component was found.
        if (sfxContainer != null)
        {
            GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(sfxContainer.clipMap));
        }
    }
}
