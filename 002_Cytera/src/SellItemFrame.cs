/*
 * Shows a confirmation screen for selling one item and handles the sale. Activate stores the item
 * and draws it a frame later. The sell button queues the transaction and a "sold" caption. After
 * one second the UI goes back to the parts or crew screen, depending on what was sold.
 */
using UnityEngine;
using System.Collections;

public class SellItemFrame : MonoBehaviour {

	public GameObject ItemContainer;
	
	public UILabel SellItemText;
	public UILabel SellCaption;
	public UILabel SellAmount;
	public UISprite CurrencyIcon;
	
	public TitleWidgetAdapter TitleWidget;
	public BackgroundWidgetAdapter BackgroundWidget;
	public ButtonWidgetAdapter SellItemButtonWidget;

	public Transform crewCardPrefab;
	public Transform partsCardPrefab;

	private ISellable _sellItem;
	private IInventoryItem _invItem;
	private PlayerCardInstance _cardToTrain;
	/// <summary>
	/// Guards against selling twice. Activate turns it back on for each new item.
	/// </summary>
	private bool _sellEnabled = true;

	public void Activate(ISellable sellItem, PlayerCardInstance cardToTrain = null) {
		_sellEnabled = true;
    _sellItem = sellItem;
	  _cardToTrain = cardToTrain;
		StartCoroutine(Draw());
	}
	
	private IEnumerator Draw() {
		// The draw waits one frame before filling labels and building the card.
		yield return null;
		
		SellItemText.text = GameManager.TextManager.GetText("CREW_SELL_TEXT", true);
		SellCaption.text = GameManager.TextManager.GetText("CREW_SELL_CAPTION", true);
		SellAmount.text = _sellItem.SellPrice().ToString();
		
		// Earlier item cards are removed first, so only one card is ever shown.
		ItemContainer.transform.DestroyAllChildren(true);
		
		// Parts get the parts prefab. Anything else is treated as a PlayerCardInstance and shown
		// with the crew prefab.
		if (_sellItem is PartsSet) {
		  PartsSet part = _sellItem as PartsSet;
		  if (TitleWidget != null) {
        TitleWidget.SetTitle(part.GetName());
      }
			GameObject partCard = NGUITools.AddChild(ItemContainer, partsCardPrefab.gameObject);
			partCard.GetComponent<PartsController>().model = part;
		}
		else {
      PlayerCardInstance card = _sellItem as PlayerCardInstance;
      if (TitleWidget != null) {
        TitleWidget.SetTitle(card.GetName());
      }
      GameObject crewCard = NGUITools.AddChild(ItemContainer, crewCardPrefab.gameObject);
      crewCard.GetComponent<PortraitCardController>().model = card;
		}
		
		SellItemButtonWidget.SetHandler(ClickSellItem);
	}
	
	public void ClickSellItem() {
		if (!_sellEnabled) {
			return;
		}
		// Later clicks return early until Activate runs again.
		_sellEnabled = false;
		ISellableTransaction trans = _sellItem.GetSellTransaction();
		GameManager.TransactionManager.QueueTransaction(trans);
		GameManager.EventManager.QueueEvent(new FullScreenTextEvent("CAPTION_SOLD", FlyText.Style.BONUS, null, false));
		StartCoroutine(WaitThenRoute());
	}

	private IEnumerator WaitThenRoute() {
		yield return new WaitForSeconds(1.0f);
		// Selling a part returns to the parts screen for the same card. Selling anything else
		// returns to the crew screen.
		if (_sellItem is PartsSet) {
		  GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewPartsState(_cardToTrain), false));
		}
		else {
      GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
		}
	}
}
