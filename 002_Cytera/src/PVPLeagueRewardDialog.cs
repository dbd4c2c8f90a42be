/*
 * Compares the player's current league with the next one. Each panel shows the badge, name, loot
 * bonus, up to three reward descriptions and trophies; the next-league panel can also show a
 * promotion card or part. SetLeagues must be called before Start, which lays out both panels and
 * shows a no-next-league container instead when there is none. While open, the dialog listens for
 * card clicks and shows a detail view of the clicked card or part, hiding the main contents
 * meanwhile. The listener is removed in OnClose, which Awake installs as OnComplete.
 */
using UnityEngine;

public class PVPLeagueRewardDialog : BaseStandardDialog
{
    public PVPRewardDialogComponent DialogComp;

    /// <summary>
    /// Both are set by SetLeagues. A null next league switches the next panel off.
    /// </summary>
    private LeagueInstance _currentLeague;
    private LeagueInstance _nextLeague;

    public PVPLeagueRewardDialog()
    {
    }

    void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/LeaguesRewardDialog");
        _comp = _prefab.GetComponentInChildren<PVPRewardDialogComponent>();
        DialogComp = _comp as PVPRewardDialogComponent;
        // OnComplete runs OnClose, which removes the CardClickedEvent listener added in Start.
        OnComplete = OnClose;
    }

    public void SetLeagues( LeagueInstance currentLeague, LeagueInstance nextLeague )
    {
        _currentLeague = currentLeague;
        _nextLeague = nextLeague;
    }

    void Start()
    {
        // Without a current league, Start returns early: the panels stay unfilled and no click
        // listener is registered.
        if (_currentLeague == null)
        {
            Cytera.Core.GameLog.LogError("PVPLeagueRewardDialog: missing League");
            return;
        }

        // The detail frame starts hidden and is later given a detail object through Activate.
        DialogComp.detailCardFrame.gameObject.SetActive(false);
        DialogComp.SingleButtonWidget.SetHandler(OnClickClose);
        DialogComp.detailCardFrame.OnRewardShown = OnRewardShown;
        DialogComp.detailCardFrame.OnRewardHidden = OnRewardHidden;

        GameManager.AddListener<CardClickedEvent>(HandleCardClicked);

        // The current league always gets a panel. The third argument picks the trophy line and
        // decides whether a promotion reward is built.
        SetupLeague(_currentLeague, DialogComp.currentLeague, true);
        if (_nextLeague == null)
        {
            DialogComp.nextLeague.leagueContainer.SetActive(false);
            DialogComp.noNextLeagueContainer.SetActive(true);
        }
        else
        {
            DialogComp.nextLeague.leagueContainer.SetActive(true);
            DialogComp.noNextLeagueContainer.SetActive(false);
            SetupLeague(_nextLeague, DialogComp.nextLeague, false);
        }
    }

    private void SetupLeague(LeagueInstance league, PVPRewardLeaguePanel section, bool currentLeague)
    {
        NGUITextureUtils.ReplaceTexture(section.leagueImage, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        section.leagueTitle.text = league.GetName();
        section.leagueLootBonus.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_REWARDS_LOOT_BONUS", "LeagueBonusValue", league.GetPrettyCreditFactorBonus());

        // Each slot shows the description at its index, or hides its arrow and label when the
        // league has fewer. Example: two descriptions hide slot 3.
        CheckRewardDesc(league, 0, section.rewardArrow1, section.leagueReward1);
        CheckRewardDesc(league, 1, section.rewardArrow2, section.leagueReward2);
        CheckRewardDesc(league, 2, section.rewardArrow3, section.leagueReward3);

        if (currentLeague)
        {
            // The current panel shows the player's own trophy count and hides the first-reward
            // area when the panel has one.
            section.leagueTrophies.text = string.Format("{0} {1}",GameManager.TextManager.GetText("PVP_REWARDS_MY_TROPHIES"),
                                                                  GameManager.Player.PVPManager().GetTrophyCount());
            if (section.firstRewardContainer != null)
            {
                section.firstRewardContainer.SetActive(false);
            }
        }
        else
        {
            // The next panel shows the league's OfficialBottom as the trophies needed.
            section.leagueTrophies.text = string.Format("{0} {1}", GameManager.TextManager.GetText("PVP_REWARDS_TROPHIES_NEEDED"), 
                                                                  league.OfficialBottom);

            GameObject buildCardObj = null;
            IInventoryItem cardItem = null;

            // PromoteCardId is looked up first as a card and then as a part. The matching prefab
            // is added under firstRewardCardContainer, and an inventory item is built from the
            // prototype.
            if (!string.IsNullOrEmpty(league.PromoteCardId))
            {
                CardPrototype card = GameManager.DataManager.GetCard(league.PromoteCardId);
                if (card != null)
                {
                    buildCardObj = NGUITools.AddChild(section.firstRewardCardContainer, DialogComp.crewCardPrefab);
                    cardItem = new PlayerCardInstance(card, 0);
                }
                else
                {
                    PartPrototype part = GameManager.DataManager.GetPart(league.PromoteCardId);
                    if (part != null)
                    {
                        buildCardObj = NGUITools.AddChild(section.firstRewardCardContainer, DialogComp.partsCardPrefab);
                        cardItem = new PartsSet(part, 1);
                    }
                }

                // The model is assigned only if both the object and the item exist and the object
                // has a CardDisplayController.
                if (cardItem != null && buildCardObj != null)
                {
                    var cardDisplayController = buildCardObj.GetComponent<CardDisplayController>();
                    if (cardDisplayController != null)
                    {
                        cardDisplayController.model = cardItem;
                    }
                }
            }

            // The reward area is visible only when the id matched a card or a part. An empty or
            // unknown id hides it.
            section.firstRewardContainer.SetActive(cardItem != null);
        }
    }

    private void CheckRewardDesc(LeagueInstance league, int rewardIx, UISprite arrow, UILabel label)
    {
        if (league.RewardDescriptions.Count > rewardIx)
        {
            label.text = GameManager.TextManager.GetText(league.RewardDescriptions[rewardIx]);
        }
        else
        {
            arrow.gameObject.SetActive(false);
            label.gameObject.SetActive(false);
        }
    }

    // Required to tell if the card has been clicked
    private bool HandleCardClicked(CardClickedEvent evt)
    {
        // The clicked object is checked for a portrait card controller first, then for a parts
        // controller. If neither is found, nothing is shown.
        PortraitCardController card = GetCardController(evt.ClickedCard);
        if (card != null)
        {
            DisplayCardFrame(card);
        }
        else
        {
            PartsController part = GetPartController(evt.ClickedCard);
            if (part != null)
            {
                DisplayPartsFrame(part);
            }
        }
        // Always returns false, whatever was clicked.
        return false;
    }

    // <summary>
    // Get a PartsController from a gameobject
    // </summary>
    // <param name="targetCard">gameObject to look in</param>
    // <returns>PartsController of the part, or null if not found</returns>
    private PartsController GetPartController(GameObject targetCard)
    {
        // Looks on the object itself before searching its children.
        PartsController controller = targetCard.GetComponent<PartsController>();
        if (controller == null)
        {
            controller = targetCard.gameObject.GetComponentInChildren<PartsController>();
        }
        return controller;
    }

    // <summary>
    // Get a PortraitCardController from a gameobject
    // </summary>
    // <param name="targetCard">gameObject to look in</param>
    // <returns>PortraitCardController of the card, or null if not found</returns>
    private PortraitCardController GetCardController(GameObject targetCard)
    {
        PortraitCardController controller = targetCard.GetComponent<PortraitCardController>();
        if (controller == null)
        {
            controller = targetCard.gameObject.GetComponentInChildren<PortraitCardController>();
        }
        return controller;
    }

    private void DisplayPartsFrame(PartsController controller)
    {
        IInventoryItem item = controller.model;
        // Each click creates a new detail object from resources and hands it to the detail frame.
        GameObject cardFrameObject = (GameObject) Instantiate(Resources.Load<GameObject>("Reusable/DetailPart"));
        cardFrameObject.GetComponent<PartsDetailController>().model = item;

        DialogComp.detailCardFrame.Activate(cardFrameObject);
    }

    private void DisplayCardFrame(PortraitCardController controller)
    {
        IInventoryItem item = controller.model;
        GameObject cardFrameObject = (GameObject)Instantiate(Resources.Load("Reusable/DetailCard"));
        // The card detail object is set active before its model is assigned.
        cardFrameObject.SetActive(true);
        cardFrameObject.GetComponent<PortraitCardController>().model = item;

        DialogComp.detailCardFrame.Activate(cardFrameObject);
    }

    private void OnRewardShown()
    {
        // Hides the comparison panels while a detail is shown. OnRewardHidden restores them.
        DialogComp.mainContents.SetActive(false);
    }

    private void OnRewardHidden()
    {
        DialogComp.mainContents.SetActive(true);
    }

    private void OnClose()
    {
        // Pairs with the AddListener call in Start.
        GameManager.DetachListener<CardClickedEvent>(HandleCardClicked);
    }

    private void OnClickClose()
    {
        CloseDialog();
    }

    public override bool BackButtonClosesDialog
    {
        get { return true; }
    }
}
