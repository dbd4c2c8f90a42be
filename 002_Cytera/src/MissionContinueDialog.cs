/*
 * Offers the player a choice: pay a configured hard-currency cost to continue a PVE mission, or
 * exit the battle. Initialize fills the dialog only once both the battle context and the component
 * exist, so it is tried from Awake, Start and Activate, and whichever call comes last does the
 * work. While initialized, the dialog listens for currency updates to refresh the balance labels.
 * DetachAndCloseDialog removes that listener on exit or after the continue transaction completes.
 */
using UnityEngine;
using Cytera.MobileNetwork;
using Cytera.Valrevex.Common;
using Cytera.Core;

public class MissionContinueDialog : BaseStandardDialog
{
    public MissionContinueDialogComponent DialogComp = null;
    private MissionOperationInstance _missionEvent;
    private PVEBattleContext _BattleContext;
    /// <summary>
    /// Set once Initialize has run to the end. It stops repeated setup and lets Refresh skip
    /// updates before the labels are filled.
    /// </summary>
    private bool _Initialzed = false;

    public void Activate(PVEBattleContext context)
    {
        _BattleContext = context;
        Initialize();
    }
    //init dialog prefab and component
    void Awake()
    {
        // Load the prefab
        _prefab = LoadDialogPrefab("Dialog/MissionContinueDialog");
        _comp = _prefab.GetComponentInChildren<MissionContinueDialogComponent>();
        DialogComp = _comp as MissionContinueDialogComponent;

        Initialize();
    }

    public bool HandleCurrencyUpdateEvent(Cytera.Core.BaseEvent evt)
    {
        Refresh();
        return false;
    }

    public void Refresh()
    {
        // Skips while uninitialized, or once the component or its game object has been destroyed,
        // because destroyed Unity objects test as false.
        if (!_Initialzed || !DialogComp || !DialogComp.gameObject)
        {
            return;
        }

        DialogComp.CurrentHardLabel.text = GameManager.Player.CurrencyManager().HardMoney.ToString();
        DialogComp.CurrentSoftLabel.text = GameManager.Player.CurrencyManager().SoftMoney.ToString();  
        DialogComp._CostAmount.text = GameManager.DataManager.GetPropAsInt("MissionContinueCost").ToString();
    }

    private void Initialize()
    {
        if (_Initialzed ||
            _BattleContext == null ||
            DialogComp == null)
        {
            return;
        }

        GameManager.EventManager.AddListener<CurrencyUpdatedEvent>(HandleCurrencyUpdateEvent);

        // Both counts are cast to float before dividing, so 3 defeated of 5 gives 0.6 rather than
        // an integer 0.
        DialogComp._MissionProgressionSlider.value = (float)_BattleContext.GetDefeatedEnemySquadCount() / (float)_BattleContext.GetTotalEnemySquadCount();
        DialogComp._CostLabel.text = GameManager.TextManager.GetText("BATTLE_CONT_CAPTION_COST", true);
        int remainingBatles = _BattleContext.GetTotalEnemySquadCount() - _BattleContext.GetDefeatedEnemySquadCount();
        // The singular key is used only when exactly one battle remains. With 5 total and 3
        // defeated, 2 remain, so the plural key is used with NumBattles set to 2.
        DialogComp._MissionProgressionLabel.text = GameManager.TextManager.GetText(remainingBatles == 1 ? "BATTLE_CONT_PROGRESS_BAR_SINGULAR" : "BATTLE_CONT_PROGRESS_BAR_PLURAR", "NumBattles", remainingBatles.ToString());
        DialogComp._MoreRewardsLabel.gameObject.SetActive(false);
        // The text is the first caption, the number 2, a space and the second caption.
        DialogComp._MoreRewardsLabel.text = string.Format("{0}{1} {2}", GameManager.TextManager.GetText("BATTLE_CONT_CAPTION_MORE_REWARDS_A", true), 2, GameManager.TextManager.GetText("BATTLE_CONT_CAPTION_MORE_REWARDS_B", true));
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "BATTLE_CONT_BTN_EXIT");
        DialogComp.LeftButtonWidget.SetHandler(HandleLeftButton);
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "BATTLE_CONT_BTN_CONTINUE");
        DialogComp.RightButtonWidget.SetHandler(HandleRightButton);
        DialogComp.SetBodyTextByKey("BATTLE_CONT_BODY");
        DialogComp.gameObject.GetComponent<MissionContinueFrame>().Activate(_BattleContext);

        _Initialzed = true;
        Refresh();
    }

    void Start()
    {
        Initialize();
    }

    public void SetMissionEvent(MissionOperationInstance missionEvent)
    {
        _missionEvent = missionEvent;
    }
    private void HandleLeftButton()
    {
        BattleHelper.BattleEventManager.QueueEvent(new EndBattleEvent());
        DetachAndCloseDialog();
    }

    private void HandleRightButton()
    {
        var cost = GameManager.DataManager.GetPropAsInt("MissionContinueCost");
        //if we have enough money
        if (GameManager.Player.CurrencyManager().CheckCurrency(CurrencyType.HardMoney, -cost, true, OnFixCurrencyComplete, false))
        {
            ContinueMission(cost);
        }
    }

    /// <summary>
    /// Re-reads the cost and checks the balance again. If it is still short, a new
    /// MissionContinueDialog is forced with the same battle context and mission event.
    /// </summary>
    private void OnFixCurrencyComplete()
    {
        var cost = GameManager.DataManager.GetPropAsInt("MissionContinueCost");
        if (GameManager.Player.CurrencyManager().CheckCurrency(CurrencyType.HardMoney, -cost))
        {
            ContinueMission(cost);
        }
        else
        {
            var dialog = GameManager.DialogManager.ForceDialog<MissionContinueDialog>();
            dialog.Activate(_BattleContext);
            dialog.SetMissionEvent(_missionEvent);
        }
    }

    /// <summary>
    /// Continues a MissionOperationInstance for a static cost.
    /// </summary>
    /// <param name="cost">Cost to continue to the next mission.</param>
    private void ContinueMission(int cost)
    {
        var transaction = new MissionContinueTransaction(cost, _missionEvent);
        // The dialog closes only after the transaction reports client completion.
        transaction.OnClientComplete = CloseOnComplete;
        GameManager.TransactionManager.QueueTransaction(transaction);
    }

    private void CloseOnComplete(IPlayerTransaction tran)
    {
        DetachAndCloseDialog();
    }

    private void DetachAndCloseDialog()
    {

        // Pairs with the listener added in Initialize, so a closed dialog stops refreshing.
        GameManager.DetachListener<CurrencyUpdatedEvent>(HandleCurrencyUpdateEvent);
        CloseDialog(true);
    }


    /// <summary>
    /// Consumes the back button without acting, so the player has to pick exit or continue.
    /// </summary>
    public override bool HandleBackButton(BackButtonEvent evt)
    {
        return true;
    }
}
