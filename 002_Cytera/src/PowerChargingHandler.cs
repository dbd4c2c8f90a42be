/*
 * Draws a segmented charge bar for the first special power of the portrait's card. Start sizes the
 * template cells, clones the remaining cells into the background and active grids, and collects
 * every active cell. If the card has no special power, the whole object is deactivated instead.
 * UpdatePowerBar lights a rounded share of the active cells from the power's current charge over
 * its recharge total. It runs once on the first FixedUpdate after Start, and again whenever this
 * card's power charges, its non-passive non-standard power is used, or its toon action becomes
 * ready.
 */
using UnityEngine;
using static BattleHelper;
using Cytera.Core;
using System.Collections.Generic;

public class PowerChargingHandler : MonoBehaviour
{
    /// <summary>
    /// Placeholder power icon which shows when the icon is loaded and displayed
    /// </summary>
    public UITexture NotReadyIcon;

    /// <summary>
    /// References the card that the power charger is on for the charge information
    /// </summary>
    public PortraitCardHandler portraitHandler;

    public UIGrid PowerBarBackground;
    public UIGrid PowerBarActive;

    public GameObject BackgroundCell;
    public GameObject ActiveCell;

    /// <summary>
    /// Asks for a deferred refresh on the next FixedUpdate; Start sets it again once the cells
    /// exist.
    /// </summary>
    private bool _updateActive = true;

    /// <summary>
    /// Holds the template ActiveCell plus its clones, so its count equals numCells after Start.
    /// </summary>
    private List<GameObject> _activeCells = new List<GameObject>();

    /// <summary>
    /// Null when no portrait handler is assigned.
    /// </summary>
    private GameObject Card { get { return portraitHandler != null ? portraitHandler.Card : null; } }

    void Awake()
    {
        BattleEventManager.AddListener<PowerUsedEvent>(HandlePowerUsed, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<PowerChargeEvent>(HandlePowerCharge, EventManager.Priority.DEFAULT);
        BattleEventManager.AddListener<ActionReadyEvent>(HandleActionReady, EventManager.Priority.DEFAULT);
    }

    private void Start()
    {
        BasePower powerBase = CardUtils.FirstSpecialPower(Card);

        if (powerBase != null)
        {
            if (!string.IsNullOrEmpty(powerBase.Prototype().readyIcon))
            {
                NGUITextureUtils.ReplaceTexture(NotReadyIcon, 
                    new TextureResourceId(powerBase.Prototype().readyIcon, "PowerIcons", TextureResourceId.Size.Normal))
                    .WithErrorHandler((id, errorMSG, timedOut, ex) => {
                        // The component may already be destroyed when the load fails, hence the
                        // null check before setting the fallback texture.
                        if (NotReadyIcon != null) NotReadyIcon.mainTexture = Resources.Load<Texture>("UI/PowerNotFound");
                        GameLog.LogAlways("[PowerChargingHandler] Could not load power image: " + errorMSG);
                    });
            }

            // The recharge rate comes from the Attacker component on the power's owner.
            GameObject caster = powerBase.Owner();

            // rates // 
            Attacker casterAttacker = caster.GetComponent<Attacker>();
            float rate = casterAttacker.GetRechargeRate();

            float val = powerBase.Prototype().recharge;
            // One cell per recharge step. Example: recharge 100 at rate 25 gives 4 cells. The
            // result truncates, and a rate above the recharge still gives 1 cell.
            int numCells = Mathf.Max(1, (int)(val / rate));
            // Splits a 300-unit bar into cells with 2-unit gaps using integer division. Example: 4
            // cells give (300 - 6) / 4 = 73.
            int activeCellWidth = (300 - (numCells - 1) * 2) / numCells;

            // collect current and create new cells //
            _activeCells.Add(ActiveCell);

            //set the current cell's width
            ActiveCell.GetComponent<UISprite>().width = activeCellWidth;
            // The template cells count as the first cell, so the loop below creates only numCells
            // - 1 copies of each.
            BackgroundCell.GetComponent<UISprite>().width = activeCellWidth;

            for (int i = 0; i < numCells - 1; ++i)
            {
                GameObject newInactiveCell = Instantiate(BackgroundCell) as GameObject;
                newInactiveCell.transform.parent = PowerBarBackground.transform;
                // Copies the template's world position and local scale after reparenting, so each
                // clone starts where the template sits until the grid repositions it.
                newInactiveCell.transform.position = BackgroundCell.transform.position;
                newInactiveCell.transform.localScale = BackgroundCell.transform.localScale;
                newInactiveCell.GetComponent<UISprite>().width = activeCellWidth;

                GameObject newActiveCell = Instantiate(ActiveCell) as GameObject;
                newActiveCell.transform.parent = PowerBarActive.transform;
                newActiveCell.transform.position = ActiveCell.transform.position;
                newActiveCell.transform.localScale = ActiveCell.transform.localScale;
                newActiveCell.GetComponent<UISprite>().width = activeCellWidth;

                _activeCells.Add(newActiveCell);
            }

            //Snap the cells to be in position 
            PowerBarBackground.cellWidth = activeCellWidth + 2;
            // Makes the UIGrid lay out its children at the new pitch.
            PowerBarBackground.repositionNow = true;
            PowerBarActive.cellWidth = activeCellWidth + 2;
            PowerBarActive.repositionNow = true;

            _updateActive = true;
        }
        else
        {
            // A card without a special power shows no bar at all.
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        BattleEventManager.DetachListener<PowerUsedEvent>(HandlePowerUsed);
        BattleEventManager.DetachListener<ActionReadyEvent>(HandleActionReady);
        BattleEventManager.DetachListener<PowerChargeEvent>(HandlePowerCharge);
    }
    
    /// <summary>
    /// Runs the deferred refresh once, after the cells have been built.
    /// </summary>
    private void FixedUpdate()
    {
        if (_updateActive)
        {
            UpdatePowerBar();
            _updateActive = false;
        }
    }

    private void UpdatePowerBar()
    {
        float percent;
        int amountToShow = 0;

        if (GetPercentCompleteFromCard(Card, out percent))
        {
            // Example: 60% charge over 4 cells gives 2.4, which rounds to 2 lit cells. Without a
            // power, percent is 0 and every cell goes dark.
            float active = percent * _activeCells.Count;
            amountToShow = Mathf.RoundToInt(active);
        }

        for(int i = 0; i < _activeCells.Count; ++i)
        {
            // Lights cells in list order, so the template cell is always lit first.
            _activeCells[i].SetActive(i < amountToShow);
        }
    }

    private bool GetPercentCompleteFromCard(GameObject card, out float percent)
    {
        BasePower powerBase = CardUtils.FirstSpecialPower(card);

        if (powerBase != null)
        {
            float total = powerBase.Prototype().recharge;
            // The clamp keeps the percentage between 0 and 1, even if the stored charge goes past
            // its bounds.
            float curr = Mathf.Clamp(powerBase.GetCurrentCharge(), 0.0f, total);
            percent = curr / total;

            return true;
        }

        percent = 0.0f;
        return false;
    }

    bool HandlePowerUsed(PowerUsedEvent evt)
    {
        GameObject card = evt.Power().Owner();

        if (card == Card)
        {
            // Passive and standard powers leave the bar unchanged.
            if (!evt.Power().GetPassive() && !CardUtils.IsStandardPower(Card, evt.Power()))
            {
                UpdatePowerBar();
            }
        }

        return false;
    }

    bool HandleActionReady(ActionReadyEvent evt)
    {
        // Only toon action-ready events for this card trigger a refresh.
        if(evt.ArmyType() == ArmyType.TOON)
        {
            if(evt.Card() == Card)
            {
                UpdatePowerBar();
            }
        }
        return false;
    }

    bool HandlePowerCharge(PowerChargeEvent evt)
    {
        if (evt.Power.Owner() == Card)
        {
            UpdatePowerBar();
        }
        return false;
    }

}
