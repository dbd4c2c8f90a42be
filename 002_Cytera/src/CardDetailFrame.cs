/*
 * Drives the single-card detail panel, a scroller of cards in which the centered card becomes the
 * current card. Three buttons act on that card: train or evolve it, move it into or out of the
 * main squad, and sell it. Activate repopulates and sorts the scroller data, sets the card and
 * centers on it, keeping the centering callback unhooked until that is done. SetCard only marks
 * the details as dirty, and Update rewrites the title and button labels on the next frame. The
 * button handlers leave the panel by queueing ChangeUIStateEvent transitions to other crew states.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardDetailFrame : MonoBehaviour
{
    /// <summary>
    /// Passed in by Activate and only forwarded to the sell state by HandleButtonC.
    /// </summary>
    private PlayerCardInstance _cardToTrain;
    public GameObject cardContainer;
    /// <summary>
    /// Card currently shown. It is set by SetCard, either from Activate or from whichever card the
    /// scroller centers on.
    /// </summary>
    private BaseCardInstance _cardInstance;
    private bool _inSquad;
    /// <summary>
    /// Dirty flag set by SetCard and cleared in Update, so the labels are rebuilt once per change
    /// of card.
    /// </summary>
    private bool _resetDetails;
    public EfficientScroller scroller;
    public ButtonWidgetAdapter _TrainButtonWidgetAdapter;
    public ButtonWidgetAdapter _MoveButtonWidgetAdapter;
    public ButtonWidgetAdapter _SellButtonWidgetAdapter;

    public BaseCardInstance cardInstance
    {
        get
        {
            return this._cardInstance;
        }
    }

    public void ClearAll()
    {
        this.scroller.Clear();
    }

    /// <summary>
    /// A card that is not maxed out goes to CrewTrainState. A maxed card goes to CrewEvolveState
    /// only when it has a valid recipe and a non-null EvolutionResult; otherwise a CANNOT_EVOLVE
    /// bubble is shown. The current card is cast to PlayerCardInstance and used directly.
    /// </summary>
    private void HandleButtonA()
    {
        PlayerCardInstance cardInstance = this.cardInstance as PlayerCardInstance;
        if (cardInstance.IsMaxedOut())
        {
            if (!cardInstance.HasValidRecipe() || (cardInstance.EvolutionResult == null))
            {
                TextFXManager.BubbleText("CANNOT_EVOLVE", "Card_c3po_Tier1", 2f, 3f, string.Empty, string.Empty, false, null);
            }
            else
            {
                GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewEvolveState(cardInstance), false));
            }
        }
        else
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewTrainState(cardInstance, null), false));
        }
    }

    /// <summary>
    /// Toggles the card's membership in the main squad. A card already in the squad is removed.
    /// Otherwise it is added, unless the squad is full or WarnIfDupeCards reports a duplicate. flag
    /// stays true only when the squad changed, and only then does the panel return to CrewState;
    /// after a warning the detail view stays open.
    /// </summary>
    private void HandleButtonB()
    {
        Player player = GameManager.Player;
        SquadInstance mainSquad = player.SquadManager().GetMainSquad();
        bool flag = true;
        if (mainSquad.ContainsCard(this.cardInstance))
        {
            mainSquad.RemoveCard(this.cardInstance, true);
        }
        else if (mainSquad.IsFull())
        {
            TextFXManager.BubbleText("WARN_TEAM_FULL", "Card_c3po_Tier1", 2f, 3f, string.Empty, string.Empty, false, null);
            flag = false;
        }
        else if (CrewSceneManager.Instance.WarnIfDupeCards(this.cardInstance, null))
        {
            flag = false;
        }
        else
        {
            mainSquad.AddCard(this.cardInstance);
        }
        if (flag)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
        }
    }

    /// <summary>
    /// The sell state opens only if the inventory allows destroying this one card. When it does
    /// not, nothing else happens here.
    /// </summary>
    private void HandleButtonC()
    {
        List<PlayerCardInstance> cardsToDestroy = new List<PlayerCardInstance> { this._cardInstance as PlayerCardInstance };
        if (GameManager.Player.InventoryManager().CanDestroyCards(cardsToDestroy, true))
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSellItemState(this._cardInstance as PlayerCardInstance, this._cardToTrain), false));
        }
    }

    /// <summary>
    /// The scroller data is repopulated before SetupScroller, and the card is set before CenterOn.
    /// OnCentered is attached only after centering on the selected card.
    /// </summary>
    public void Activate(PlayerCardInstance selectedCard, PlayerCardInstance cardToTrain)
    {
        if (this.scroller.dragCenter != null)
        {
            this.scroller.dragCenter.onFinished = null;
        }
        ((CardDataProvider) this.scroller.dataProvider).PopulateAndSort();
        this.scroller.SetupScroller();
        this._cardToTrain = cardToTrain;
        this.SetCard(selectedCard);
        this.scroller.CenterOn(selectedCard);
        if (this.scroller.dragCenter != null)
        {
            this.scroller.dragCenter.onFinished = new SpringPanel.OnFinished(this.OnCentered);
        }
    }

    /// <summary>
    /// Runs when the drag-centering spring finishes. It takes the model of the centered
    /// DetailCardController as the current card and marks that card as seen in the inventory. If
    /// nothing is centered, or the object has no model, the current card is kept.
    /// </summary>
    protected void OnCentered()
    {
        if ((this.scroller.dragCenter != null) && (this.scroller.dragCenter.centeredObject != null))
        {
            DetailCardController component = this.scroller.dragCenter.centeredObject.GetComponent<DetailCardController>();
            if ((component != null) && (component.model != null))
            {
                this.SetCard(component.model as BaseCardInstance);
                GameManager.Player.InventoryManager().UpdateSeen(this._cardInstance);
            }
        }
        // Re-registers itself, so each later drag also reports the newly centered card.
        this.scroller.dragCenter.onFinished = new SpringPanel.OnFinished(this.OnCentered);
    }

    /// <summary>
    /// The index is not used; this just re-reads whichever card is centered now.
    /// </summary>
    protected void SetFocus(int index)
    {
        this.OnCentered();
    }

    /// <summary>
    /// Does not touch the UI; Update sees the flag on the next frame and rebuilds the labels.
    /// </summary>
    private void SetCard(BaseCardInstance card)
    {
        this._cardInstance = card;
        this._resetDetails = true;
    }

    protected void SetFocusLabel()
    {
    }

    /// <summary>
    /// The title key comes from two tests: maxed out picks EVOLVE or TRAIN, and squad membership
    /// picks CREW or RESERVES. For example, a maxed card in the main squad gets
    /// SQ_DETAIL_TITLE_EVOLVE_CREW. The move button sets only its Unlock text, while the train and
    /// sell buttons set both Lock and Unlock.
    /// </summary>
    private void SetTitleAndButtonText()
    {
        // Cached so that both the move label and the title use the same membership result.
        this._inSquad = GameManager.Player.SquadManager().GetMainSquad().ContainsCard(this._cardInstance);
        if (this._inSquad)
        {
            string text = GameManager.TextManager.GetText("SQ_DETAIL_LABEL_REMOVE", true);
            this._MoveButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, text);
        }
        else
        {
            string str2 = GameManager.TextManager.GetText("SQ_DETAIL_LABEL_ADD", true);
            this._MoveButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, str2);
        }
        string str3;
        if ((this._cardInstance as PlayerCardInstance).IsMaxedOut())
        {
            str3 = this._inSquad ? "SQ_DETAIL_TITLE_EVOLVE_CREW" : "SQ_DETAIL_TITLE_EVOLVE_RESERVES";
            string str4 = GameManager.TextManager.GetText("SQ_CARD_BUTTON_EVOLVE", true);
            this._TrainButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, str4);
            this._TrainButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, str4);
        }
        else
        {
            str3 = this._inSquad ? "SQ_DETAIL_TITLE_TRAIN_CREW" : "SQ_DETAIL_TITLE_TRAIN_RESERVES";
            string str5 = GameManager.TextManager.GetText("SQ_CARD_BUTTON_TRAIN", true);
            this._TrainButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, str5);
            this._TrainButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, str5);
        }
        TitleBar.SetText(GameManager.TextManager.GetText(str3, true), null, false);
        string str6 = GameManager.TextManager.GetText("SQ_CARD_BUTTON_SELL", true);
        this._SellButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, str6);
        this._SellButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, str6);
    }

    /// <summary>
    /// Wires the three buttons once. Each adapter's CreatedObject must already exist when Start
    /// runs.
    /// </summary>
    private void Start()
    {
        this._TrainButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(this.HandleButtonA));
        this._MoveButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(this.HandleButtonB));
        this._SellButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(this.HandleButtonC));
    }

    private void Update()
    {
        if (this._resetDetails)
        {
            this._resetDetails = false;
            this.SetTitleAndButtonText();
        }
    }
}
