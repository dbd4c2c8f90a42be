/*
 * Introduces the next PVP opponent and starts the battle when the player taps the button or the
 * countdown ends. It shows the opponent's name, league badge, trophies, wins and best card.
 * SetContent must be called before Start, which reads the opponent. Because of the _started flag,
 * the button and the timer together start the battle only once: the dialog closes and a
 * BattleCheckpointCompleteEvent is queued.
 */
using UnityEngine;

public class PVPOpponentIntroduceDialog : BaseStandardDialog
{
	public OpponentIntroduceDialogComponent DialogComp;
	/// <summary>
	/// The timer gets this value truncated to whole seconds. The first label uses the float
	/// floored, so 10.95 shows as 10 both ways.
	/// </summary>
	public float _battleCountdown = 10.95f;
	public float _countdownInterval = 0.25f;        // stepping interval in seconds (0.25 == 4 FPS)

	private bool _started = false;
	private PVPOpponent _opponent;

	public PVPOpponentIntroduceDialog()
	{

	}

	void Awake()
	{
		_prefab = LoadDialogPrefab("Dialog/PVP/PVPOpponentIntroduceDialog");
		_comp = _prefab.GetComponentInChildren<OpponentIntroduceDialogComponent>();
		DialogComp = _comp as OpponentIntroduceDialogComponent;
	}
	
	public void SetContent(PVPOpponent opponent)
	{
		_started = false;
		_opponent = opponent;
	}
	
	private void Start()
	{
		DialogComp.SingleButtonWidget.SetHandler(StartBattle);
		
		LeagueInstance league = GameManager.Player.PVPManager().GetLeague(_opponent.League);
		if (league != null)
		{			
            NGUITextureUtils.ReplaceTexture(DialogComp.TierIcon, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
		}
		
		DialogComp.OpponentNameLabel.text = _opponent.Name;
		DialogComp.OpponentTrophyAmount.text = _opponent.ELO.ToString();
		DialogComp.OpponentWinsAmount.text = _opponent.WinCount.ToString();
		DialogComp.CardWidget.SetCard(_opponent.BestCard);

		DialogComp.CountdownTimer.OnComplete = StartBattle;
		// (int)10.95f is 10. The timer calls UpdateCountdown each interval and StartBattle when it
		// completes.
		DialogComp.CountdownTimer.Initialize((int)_battleCountdown, _countdownInterval, UpdateCountdown);

		// initialize the countdown at the start
		UpdateCountdown(_battleCountdown);
	}
	
	private void UpdateCountdown(float timeRemaining)
	{
		DialogComp.CountdownLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_OPPONENT_INTRO_COUNTDOWN", "CountdownSeconds", Mathf.FloorToInt(timeRemaining).ToString());
	}

	private void StartBattle()
	{
		if (!_started)
		{
			_started = true;

            GameManager.DialogManager.Close(this);
            BattleHelper.BattleEventManager.QueueEvent(new BattleCheckpointCompleteEvent());
		}
	}

	/// <summary>
	/// Returns true and does nothing else, so the back button neither closes the dialog nor starts
	/// the battle.
	/// </summary>
	public override bool HandleBackButton(BackButtonEvent evt)
	{
		return true;
	}
}
