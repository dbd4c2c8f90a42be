/*
 * Builds and lays out the portrait cards for toon cards in battle, and shows or hides a card
 * detail frame when a card is tapped and held. Start subscribes to battle events and computes
 * mCardSize once from the UI root's manual height and the main camera's aspect. AddCard and
 * RepositionCards both depend on that size. Each added card starts a RepositionCards coroutine,
 * and the positioning flag makes those coroutines run one at a time. The detail frame lives under
 * cameraNode, and the "UI 3D Effects" culling layer is switched off while the frame is shown and
 * back on when it is hidden. A player-continue event destroys every portrait under portraitPanel.
 */
using UnityEngine;
using System.Collections;
using static BattleHelper;
using Cytera.Core;

/// <summary>
/// Handles the position and instantiating of toon portraits.
/// </summary>
public class PortraitManager : MonoBehaviour
{
    /// <summary>
    /// Combined with the squad slot to name each portrait, so slot 2 gives "Viz_PLAYER_Card2".
    /// </summary>
    public const string PORTRAIT_PREFIX = "Viz_PLAYER_Card";

    public PortraitCardHandler cardPrefab;
    public InGameCardDetailFrame inGameCardDetailFramePrefab;
    /// <summary>
    /// Stored as a float because it is used directly in the card size arithmetic in Start.
    /// </summary>
    public float MaximumCardCount = 5;
    public float Padding;
    public float Margin;
    public float BottomOffset = 10;
    public float MaximumHeightRatio = 0.33f;
    public GameObject portraitPanel;
    public UILabel battleTextLabel;
    public TurnIndicator turnIndicator;
    public GameObject hidePortraitsNode;

    /// <summary>
    /// Parent Camera object used to project the cards into world space
    /// </summary>
    public GameObject cameraNode;

    /// <summary>
    /// Temporary UI element displaying damages etc to player
    /// </summary>
    public GameObject portraitFlyingText;

    /// <summary>
    /// Stays at -1 until Start runs, so AddCard must not run before Start.
    /// </summary>
    private float mCardSize = -1;

    /// <summary>
    /// Set while a RepositionCards coroutine is laying out cards; the next coroutine waits until it
    /// is cleared.
    /// </summary>
    private bool positioning = false;

    /// <summary>
    /// Set up listeners and handle portrait card size.
    /// </summary>
    void Start()
    {
        BattleEventManager.AddListener<ActivateCardEvent>(HandleActivateCard, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<EndTurnEvent>(HandleEndTurn, EventManager.Priority.HIGH);
        BattleEventManager.AddListener<PlayerContinueEvent>(HandlePlayerContinue, EventManager.Priority.HIGH);
        BattleEventManager.AddListener<CardTappedAndHoldEvent>(HandleCardTappedAndHold, EventManager.Priority.HIGH);
        BattleEventManager.AddListener<IngameDetailCardCloseEvent>(HandleIngameDetailCardClose, EventManager.Priority.HIGH);
        BattleEventManager.AddListener<EndBattleEvent>(HandleEndBattle,EventManager.Priority.HIGH);

        // Card size example: manualHeight 720 and aspect 16/9 give a width of 1280. With Margin
        // 20, Padding 10 and 5 cards, (1280 - 40 - 40) / 5 = 240, and the height cap of 720 * 0.33
        // = 237.6 then wins.
        int screenHeight = this.GetComponent<UIRoot>().manualHeight;
        float screenWidth = screenHeight * UICamera.mainCamera.aspect;
        // Divides the width left after both margins and the gaps between the maximum number of
        // cards evenly among those cards.
        mCardSize = (screenWidth - Margin * 2.0f - Padding * (MaximumCardCount - 1.0f)) / MaximumCardCount;
        // Caps the size at a fraction of the screen height so cards stay short on narrow aspects.
        mCardSize = Mathf.Min(mCardSize, screenHeight*MaximumHeightRatio);
    }

    void OnDestroy()
    {
        BattleEventManager.DetachListener<ActivateCardEvent>(HandleActivateCard);
        BattleEventManager.DetachListener<EndTurnEvent>(HandleEndTurn);
        BattleEventManager.DetachListener<PlayerContinueEvent>(HandlePlayerContinue);
        BattleEventManager.DetachListener<CardTappedAndHoldEvent>(HandleCardTappedAndHold);
        BattleEventManager.DetachListener<IngameDetailCardCloseEvent>(HandleIngameDetailCardClose);
        BattleEventManager.DetachListener<EndBattleEvent>(HandleEndBattle);
    }

    bool HandleEndTurn(EndTurnEvent evt)
    {
        BattleManager.Instance.BattleOrderEffect.Refresh();
        return false;
    }

    bool HandleActivateCard(ActivateCardEvent evt)
    {
        // Only toon cards get a portrait; other army types are ignored.
        GameObject card = evt.Card();
        if (CardUtils.GetArmyType(card) == ArmyType.TOON)
        {
            AddCard(card, evt.Slot());
        }
        return false;
    }

    bool HandlePlayerContinue(PlayerContinueEvent evt)
    {
        // Removes every portrait under the panel.
        portraitPanel.transform.DestroyAllChildren(true);
        return false;
    }

    bool HandleCardTappedAndHold(CardTappedAndHoldEvent evt)
    {
        ShowIngameCardDetail(evt.Card);

        return false;
    }

    bool HandleEndBattle(EndBattleEvent evt)
    {
        HideIngameCardDetail();
        return false;
    }

    bool HandleIngameDetailCardClose(IngameDetailCardCloseEvent evt) 
    {
        HideIngameCardDetail();
        return false;
    }

    void ShowIngameCardDetail(GameObject card)
    {
        // The detail frame appears only when this config flag is set; the default is off.
        if (Configure.GetBool("FEATURE_ENABLE_BATTLE_TAP_HOLD", false)) 
        {
            // Takes the 3D effects layer out of the camera's culling mask while the detail frame
            // is up.
            SetCameraLayer("UI 3D Effects", false);
            InGameCardDetailFrame inGameCardDetail = GetInGameCardDetailFrame(true);
            inGameCardDetail.Activate(card);
        }
    }

    void HideIngameCardDetail()
    {
        // Restores the layer even when no frame exists, because hiding runs on both battle end and
        // frame close.
        SetCameraLayer("UI 3D Effects", true);
        // Passing false only looks up an existing frame, so this is null when none was created.
        InGameCardDetailFrame inGameCardDetail = GetInGameCardDetailFrame(false);
        if (inGameCardDetail != null)
        {
            UnityEngine.Object.Destroy(inGameCardDetail.gameObject);
        }
    }

    /// <summary>
    /// This is a semi-hack, gives us proper layering for UI bit of 3d test effects :(
    /// </summary>
    void SetCameraLayer(string layerName, bool activate)
    {
        int activeLayer = LayerMask.NameToLayer(layerName);
        if (activate)
        {
            // Sets or clears the single bit for the layer in the camera's 32-bit culling mask; the
            // & 31 keeps the shift within 0 to 31.
            cameraNode.GetComponent<Camera>().cullingMask |= 1 << (activeLayer & 31);
        }
        else
        {
            cameraNode.GetComponent<Camera>().cullingMask &= ~(1 << (activeLayer & 31));
        }
    }


    void AddCard(GameObject card, int slot)
    {
        PortraitCardHandler handler = (PortraitCardHandler)GameObject.Instantiate(cardPrefab, Vector3.zero, Quaternion.identity);
        float cardScale = NGUIMath.CalculateRelativeWidgetBounds(handler.transform).extents.x * 2.25f;
        // Gives each portrait an id built from its slot, such as "__portrait0".
        handler.gameObject.AddComponent<AvailableForQuests>().uniqueId = "__portrait" + slot;
        handler.transform.parent = portraitPanel.transform;
        handler.name = PORTRAIT_PREFIX + slot;
        handler.transform.localScale = Vector3.one * (mCardSize / cardScale);

        handler.SetCard(card);
        OvertapHandler OTHandler = handler.gameObject.GetComponent<OvertapHandler>();
        OTHandler.SetCard(card);

        // Links the battle card back to its portrait, so other code can reach the portrait and its
        // next-turn indicator from the card.
        DollLink dolllink = card.AddComponent<DollLink>();
        dolllink.PaperDollInstance = handler.gameObject;
        dolllink.PaperDollUIInstance = handler.gameObject; //faking it here, but we don't need it in the battle scene anyway
        dolllink.nextIndicator = handler.nextIndicator;

        // Force this card to be inactive
        handler.transform.localPosition = new Vector3(0, -10000.0f, 0);

        // Every add relays out all portraits, not only the new one.
        StartCoroutine(RepositionCards());
    }

    IEnumerator RepositionCards()
    {
        // Waits a frame first, so cards added in the same frame already sit under the panel when
        // counting starts.
        yield return new WaitForEndOfFrame();
        // Coroutines run on the main thread, so this check and the set below cannot interleave
        // with another RepositionCards.
        while (positioning) {
            yield return null;
        }
        positioning = true;

        int cards = portraitPanel.transform.childCount;
        float cardFootprint = mCardSize + Padding * 2.0f;
        // Centres the row. Example: 3 cards with footprint 257.6 give 515.2, so slots 0, 1 and 2
        // land at x -257.6, 0 and 257.6. The x position comes from the squad slot, not the child
        // index.
        float portraitScreenSize = (cards - 1) * cardFootprint;

        // Set the location of the cards, but do not give them a manual height yet
        for (int i = 0; i < cards; i++)
        {
            Transform child = portraitPanel.transform.GetChild(i);
            PortraitCardHandler handler = child.gameObject.GetComponent<PortraitCardHandler>();

            int childSlot = CardUtils.SquadSlot(handler.Card);
            child.localPosition = Vector3.up * BottomOffset + Vector3.left * portraitScreenSize * 0.5f + Vector3.right * cardFootprint * childSlot;
            // Cards are hidden during the frame in which the panels take their new positions.
            child.gameObject.SetActive(false);
        }

        // Force the panels to reposition
        yield return new WaitForEndOfFrame();

        // Then force them to show up
        for (int i = 0; i < cards; i++)
        {
            Transform child = portraitPanel.transform.GetChild(i);
            child.gameObject.SetActive(true);
        }

        positioning = false;
    }

    InGameCardDetailFrame GetInGameCardDetailFrame(bool create)
    {
        // Looks for an existing frame anywhere under the camera node, so at most one frame is
        // created while one already exists.
        InGameCardDetailFrame frame = cameraNode.GetComponentInChildren<InGameCardDetailFrame>();
        if (frame == null && create) {
            GameObject framePanel = NGUITools.AddChild(cameraNode, inGameCardDetailFramePrefab.gameObject);
            frame = framePanel.GetComponent<InGameCardDetailFrame>();
        }
        return frame;
    }
}
