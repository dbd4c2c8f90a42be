/*
 * Slide-out drawer that lists PVP revenge opponents in a scroller, with a revenge count badge. The
 * tab button or the back button closes it: the tween-out plays, the drawer is recorded as viewed
 * at server time, and the dialog closes only when the tween completes. While enabled, the drawer
 * listens for history updates and reloads the scroller's data. ClearState resets both guards so a
 * reused drawer can close again.
 */
using UnityEngine;

public class PVPRevengeDrawerDialog : BaseStandardDialog
{
    public TabbedButtonConstructedComponent dialogComp;
    private EfficientScroller scroller;
    private NotificationController notif;

    /// <summary>
    /// _buttonEnabled blocks a second close request while the tween runs. _closing blocks a second
    /// CloseDialog from the tween callback.
    /// </summary>
    private bool _closing = false;
    private bool _buttonEnabled = true;

    public PVPRevengeDrawerDialog()
    {
    }

    public override void ClearState()
    {
        base.ClearState();
        _buttonEnabled = true;
        _closing = false;
    }

    void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/PVP/PVPRevengeDrawerDialog");
        dialogComp = _prefab.GetComponentInChildren<TabbedButtonConstructedComponent>();
        _comp = dialogComp;

        scroller = _prefab.GetComponentInChildren<EfficientScroller>();

        notif = _prefab.GetComponentInChildren<NotificationController>();
    }

	private void Start()
	{
		dialogComp.tabbedButtonWidget.SetHandler(CloseDrawer);
        scroller.SetupScroller();
        UpdatePVPNotif();
	}

	private void CloseDrawer()
	{
        if (_buttonEnabled)
        {
            _buttonEnabled = false;
            dialogComp.tweenOut.onComplete = DoClose;
            dialogComp.tweenOut.Activate();

            GameManager.Player.PVPManager().UpdateBattleHistoryLastDrawerViewed(NetworkUtils.Instance.ServerTime);
        }
	}

	private void DoClose()
	{
        if (!_closing)
        {
            _closing = true;
		    CloseDialog();
        }
	}
	
	/// <summary>
	/// Hiding detaches the back-button listener and deactivates the prefab, without calling the
	/// base behaviour.
	/// </summary>
	protected override void DoHide()
    {
        GameManager.DetachListener<BackButtonEvent>(HandleBackButton);
        _prefab.SetActive(false);
    }

    private void UpdatePVPNotif()
    {
        int revengeCount = GameManager.Player.NotifManager().GetNotif("revenge");
        notif.label.text = revengeCount.ToString();
        // The badge is hidden when the revenge count is zero or below. The label text is set
        // either way.
        if (revengeCount > 0)
        {
            notif.NotificationContainer.SetActive(true);
        }
        else
        {
            notif.NotificationContainer.SetActive(false);
        }
    }

	public override bool HandleBackButton(BackButtonEvent evt)
	{
        CloseDrawer();
        return true;
	}

    public void OnEnable()
    {
        // The listener lasts from OnEnable to OnDisable, so reloads happen only while the drawer
        // is active.
        GameManager.EventManager.AddListener<PVPHistoryUpdatedEvent>(HandleHistoryUpdated);
    }

    public void OnDisable()
    {
        GameManager.DetachListener<PVPHistoryUpdatedEvent>(HandleHistoryUpdated);
    }

    private bool HandleHistoryUpdated(PVPHistoryUpdatedEvent evt)
    {
        ((PVPOpponentDataProvider)scroller.dataProvider).ReloadData();
        return false;
    }
}
