/*
 * Deactivates portrait nodes and completes immediately. With justCards true, only
 * hidePortraitsNode goes off and the portrait camera node stays active.
 */
using UnityEngine;

public class HidePlayerCards : AbstractInstruction
{
    private readonly bool _justCards;
    public HidePlayerCards(bool justCards)
    {
        _justCards = justCards;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        if(!_justCards)
        {
            BattleManager.Instance.PortraitManager.cameraNode.SetActive(false);
        }
        BattleManager.Instance.PortraitManager.hidePortraitsNode.SetActive(false);
    }
}
