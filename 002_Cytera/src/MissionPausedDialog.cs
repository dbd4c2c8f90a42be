/*
 * Pauses a running battle while shown and resumes it when closed. Start halts the activity
 * sequencer and the battle event manager. Both buttons resume them; exit then leaves the battle
 * according to the context type, while resume just closes the dialog.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class MissionPausedDialog : BaseStandardDialog
{
    public MissionPausedDialogComponent DialogComp = null;
    private PVEBattleContext _pveContext = null;
    private BasePVPBattleContext _pvpContext = null;
    /// <summary>
    /// Cleared by the first button tap, so a second tap cannot resume or leave twice.
    /// </summary>
    private bool _buttonEnabled = true;

    void Awake()
    {
        // Load the prefab
        _prefab = LoadDialogPrefab("Dialog/MissionPausedDialog");
        _comp = _prefab.GetComponentInChildren<MissionPausedDialogComponent>();
        DialogComp = _comp as MissionPausedDialogComponent;
    }

    void Start ()
    {
        BattleManager.Instance.ActivitySequencer.Pause();
        BattleHelper.BattleEventManager.Paused = true;
        DialogComp.LeftButtonWidget.SetHandler(OnClickExit);
        DialogComp.RightButtonWidget.SetHandler(OnClickResume);
    }

    public void SetContext(BaseBattleContext context)
    {
        // Each field is set by a cast. A context of neither type leaves both fields null, and exit
        // then only resumes and closes.
        _pveContext = context as PVEBattleContext;
        _pvpContext = context as BasePVPBattleContext;
    }

    private void OnClickExit()
    {
		if (!_buttonEnabled) {
						return;
				}

		_buttonEnabled = false;

        BattleManager.Instance.ActivitySequencer.Resume();
        BattleHelper.BattleEventManager.Paused = false;

        // A PVE context handles its own redirect, while a PVP context returns the player to the
        // PVP main screen.
        if (_pveContext != null)
        {
            _pveContext.RedirectAfterDialog();
        }
        else if (_pvpContext != null)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState()));
        }

        CloseDialog(false);
    }

    private void OnClickResume()
    {
		if (!_buttonEnabled) {
						return;
				}

		_buttonEnabled = false;

        BattleManager.Instance.ActivitySequencer.Resume();
        BattleHelper.BattleEventManager.Paused = false;
        CloseDialog(true);
    }

    /// <summary>
    /// The back button acts like resume.
    /// </summary>
    public override bool HandleBackButton(BackButtonEvent evt)
    {
        OnClickResume();
        return true;
    }
}
