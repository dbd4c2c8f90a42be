using UnityEngine;
using System.Collections.Generic;

using Cytera.Core;
using Cytera.MobileNetwork;

/// <summary>
/// ActivityScriptSequencer is a class that loads script files that run in Synchro.
/// The purpose of this is to provide a data driven way of interacting with the game.
/// This class doesn't do much of anything really, but loads an already created instruction profile.
/// See the ostrich for a good example of what goes on in an activity-based instruction profile
/// </summary>

public class ActivityScriptSequencer : MonoBehaviour
{
    public enum SequenceState { QUEUED, RUNNING, COMPLETED };

    /// <summary>
    /// This list is shared with the script through Setup. The script appends to it and Update
    /// removes finished entries.
    /// </summary>
    private readonly List<AbstractInstruction> _instructions = new List<AbstractInstruction>();
    private bool _started;
    private bool _paused;

    /// <summary>
    /// Loads an actual Script file that runs ala CalTech's Synchro.
    /// Note that this method doesn't actually start the script.  You'll need to call StartScript at some point after this function.
    /// </summary>
    public void ProcessScript(AbstractActivityScript script)
    {
        _started = false;
        // Loading a script appends to any instructions still queued and does not clear them.
        script.Setup(_instructions);
    }

    /// <summary>
    /// Functionality to start a script, stop it, or resume it after being paused.
    /// </summary>
    public void StartScript()
    {
        _started = true;
    }

    public void StopScript()
    {
        _started = false;
    }

    public void Pause()
    {
        // This only holds back QUEUED instructions. A RUNNING one keeps getting Update calls, and
        // completed ones are still removed.
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }

    /// <summary>
    /// Executes the current instruction or not, depending on what the current script tells it to do.
    /// </summary>
    private void Update()
    {
        if (!_started || _instructions.Count == 0) return;

        // At most one instruction is started or updated each frame. An instruction that completes
        // inside Execute is removed on the next frame, and the following one starts in that same
        // frame.
        for (int i = 0; i < _instructions.Count; i++)
        {
            AbstractInstruction instr = _instructions[i];
            
            // An instruction that is not yet due is passed over without blocking later
            // instructions that are due.
            if (instr.executeAt > Time.time)
            {
                continue;
            }

            if (instr.state == SequenceState.COMPLETED)
            {
                _instructions.RemoveAt(i);
                // Step back so the element that shifted into slot i is not skipped.
                i--;
            }
            else if (instr.state == SequenceState.RUNNING)
            {
                //If this one is running then we shouldn't start any other instructions, so make sure to break out before that happens.
                instr.Update();
                break;
            }
            else if (instr.state == SequenceState.QUEUED)
            {
                if (!_paused)
                {
                    instr.Execute();
                }
                // The loop breaks even while paused, so nothing after a queued instruction can
                // start ahead of it.
                break;
            }
        }
    }
}
