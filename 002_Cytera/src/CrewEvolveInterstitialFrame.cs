using UnityEngine;
using Cytera.Core;

/// <summary>
/// This prompt offers to evolve a card by showing its current and evolved forms. The evolve button
/// moves to the evolve state and the no button goes back to the single card state. Both buttons
/// destroy the two card widgets' created objects before queuing the state change.
/// </summary>
public class CrewEvolveInterstitialFrame : BaseEvolveFrame {
	
	public BackgroundWidgetAdapter BackgroundWidget;
	public ButtonWidgetAdapter NoButtonWidget;
	public ButtonWidgetAdapter ClickButtonWidget;
	
	public CardInstanceWidgetAdapter EvolveFromCardWidget;
	public CardInstanceWidgetAdapter EvolveToCardWidget;

	public UILabel frameCaption;

	public override void Activate(PlayerCardInstance cardToEvolve)
	{
		base.Activate(cardToEvolve);
		if (_evolveTarget == null)
			return;

		EvolveFromCardWidget.SetCard(_evolveSubject);
		EvolveToCardWidget.SetCard(_evolveTarget);
		frameCaption.text = GameManager.TextManager.GetText("CREW_EVINT_FRAME_CAPTION");

		NoButtonWidget.SetHandler(OnClickNo);
		ClickButtonWidget.SetHandler(OnClickEvolve);
	}
	
	/// <summary>
	/// Each reference is cleared right after Destroy, so the adapters stop pointing at objects that
	/// are being removed.
	/// </summary>
	private void DestroyCards()
	{
		GameObject.Destroy(EvolveFromCardWidget.CreatedObject);
		EvolveFromCardWidget.CreatedObject = null;
		GameObject.Destroy(EvolveToCardWidget.CreatedObject);
		EvolveToCardWidget.CreatedObject = null;
	}
	
	private void OnClickEvolve()
	{
		DestroyCards();
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewEvolveState(_evolveSubject), false));
	}
	
	private void OnClickNo()
	{
		DestroyCards();
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(_evolveSubject), false));
	}
}
