/*
 * Completes immediately and activates both the portrait camera node and hidePortraitsNode, the
 * reverse of HidePlayerCards with justCards false.
 */
using UnityEngine;

public class ShowPlayerCards : AbstractInstruction
{
    private readonly bool _playAnim;

    public ShowPlayerCards(bool playAnim)
    {
        _playAnim = playAnim;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        BattleManager.Instance.PortraitManager.cameraNode.SetActive(true);
        BattleManager.Instance.PortraitManager.hidePortraitsNode.SetActive(true);
        if (_playAnim)
        {
        }
    }
}
