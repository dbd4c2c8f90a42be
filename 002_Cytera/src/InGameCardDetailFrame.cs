using UnityEngine;

/// <summary>
/// The detail card that a tap and hold on a battle portrait opens (PortraitManager). It shows the
/// card's live battle values; a tap on it asks PortraitManager to close it.
/// </summary>
public class InGameCardDetailFrame : MonoBehaviour
{
    public InGameDetailCardController cardController;

    private BaseCardInstance _cardInstance;

    public void Activate(GameObject card)
    {
        _cardInstance = CardUtils.GetCardInstance(card);
        // The battle object goes first: setting the model redraws the card, reading its health and
        // attack.
        cardController.SetCard(card);
        cardController.model = _cardInstance;
    }

    private void OnClick()
    {
        BattleHelper.BattleEventManager.QueueEvent(new IngameDetailCardCloseEvent(_cardInstance));
    }
}
