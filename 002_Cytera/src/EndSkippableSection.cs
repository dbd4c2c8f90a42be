/*
 * Completes immediately and hands a coroutine to the coroutine service, which fades out and
 * destroys the skip panel. skipPanel must be assigned before Execute runs.
 */
using System.Collections;
using UnityEngine;
using Cytera.Core;

/// <summary>
/// Destroys any 'skip' buttons that are currently blocking the screen.
/// </summary>
public class EndSkippableSection : AbstractInstruction
{
    public GameObject skipPanel;

    public EndSkippableSection() {}

    public override void Execute()
    {
        state  = ActivityScriptSequencer.SequenceState.COMPLETED;
        ICoroutineService coroutineService = ServiceLocator.GetService<ICoroutineService>(true);
        coroutineService.ProcessWork(HideSkipButton());
    }

    private IEnumerator HideSkipButton()
    {
        // stop accepting button input.
        skipPanel.GetComponentInChildren<UIButton>().enabled = false;

        // Fades alpha from 1 to 0 from the beginning of the tween. The wait below matches the
        // tween's duration, so the panel is removed once the fade ends.
        TweenAlpha tween       = skipPanel.GetComponent<TweenAlpha>();
                   tween.from  = 1;
                   tween.to    = 0;
                   tween.enabled = true;
                   tween.ResetToBeginning();
        
        yield return new WaitForSeconds(tween.duration);

        // remove panel.
        skipPanel.GetComponent<UIPanel>().enabled = false;
        NGUITools.Destroy(skipPanel);
    }
}
