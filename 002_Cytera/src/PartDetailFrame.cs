/*
 * Hosts a scroller of part detail cells and tracks which part is centered. Activate sets up the
 * scroller and centers it on the chosen part. OnCentered then follows drags, updating the current
 * part and marking it seen. The sell button routes the current part and the card to the sell
 * state.
 */
using UnityEngine;

public class PartDetailFrame : MonoBehaviour {

	public GameObject partContainer;
	public EfficientScroller scroller;
	public UILabel buttonALabel;
	public GenericButtonHandler buttonAHandler;

	private PlayerCardInstance _cardToTrain;
	private PartsSet _part;

	void Start() {
		buttonALabel.text = GameManager.TextManager.GetText("SQ_CARD_BUTTON_SELL", true);
		buttonAHandler.ClickHandler = HandleButtonA;
	}

	void OnDisable() {
		scroller.scrollView.ResetPosition();
	}

	/// <summary>
	/// onFinished is cleared while the scroller is set up and recentered, and reattached only
	/// afterwards. OnCentered therefore is not wired up during that initial centering.
	/// </summary>
	public void Activate(PartsSet selectedPart, PlayerCardInstance cardToTrain) {
		if (scroller.dragCenter != null) {
			scroller.dragCenter.onFinished = null;
		}
		scroller.SetupScroller();
		_cardToTrain = cardToTrain;
		SetPart(selectedPart);
		scroller.CenterOn(selectedPart);
		if (scroller.dragCenter != null) {
			scroller.dragCenter.onFinished = OnCentered;
		}
	}

	public PartsSet PartSet {
		get { return _part; }
	}

	private void SetPart(PartsSet part) {
		_part = part;
	}

	/// <summary>
	/// Reads the model from the centered cell's PartsDetailController and makes it the current part
	/// that the sell button will use. Cells without that component leave the part unchanged.
	/// </summary>
	protected void OnCentered() {
		if (scroller.dragCenter != null && scroller.dragCenter.centeredObject != null) {
			PartsDetailController moveController = scroller.dragCenter.centeredObject.GetComponent<PartsDetailController>();
			if (moveController != null) {
				SetPart(moveController.model as PartsSet);
				GameManager.Player.InventoryManager().UpdateSeen(PartSet);
			}
		}
		// The handler is assigned again after each run.
		scroller.dragCenter.onFinished = OnCentered;
	}

	private void HandleButtonA() {
		// Passes the currently centered part, not necessarily the one given to Activate.
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSellItemState(_part, _cardToTrain), false));
	}

	public void ClearAll() {
		scroller.Clear();
	}
}
