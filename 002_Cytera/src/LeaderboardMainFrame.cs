/*
 * Drives the leaderboard screen that switches between the player's league and the top players
 * list. Activation and both tab buttons go through FetchLeaderboard, which sets the fetching flag
 * and starts the loading indicator; the success and failure callbacks both end in FinishFetch,
 * which clears them. The fetched board decides which scroller and header are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;
using Cytera.Mix.SDK;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDFManager;
using TextLocalization;

public class LeaderboardMainFrame : ActivatableIDMonoBehavior
{
    private const float UPDATE_CHECK_INTERVAL = 1.0f;
    public UIPanel leaderGridPanel;
    public EfficientScroller tierScroller;
    public EfficientScroller topScroller;

    public GameObject leagueHeader;
    public UITexture tierIcon;      
    public UILabel tierLabel;
    public UILabel bonusLabel;
    public UILabel leagueTimerLabel;
    public UILabel tierTrophyRange;

    public GameObject topPlayersHeader;

    public TabbedButtonWidgetAdapter myLeagueButton;    
	public TabbedButtonWidgetAdapter topPlayersButton;

    public LeaderboardEntryFrame entryFramePrefab;

    /// <summary>
    /// Set while a request is outstanding so the tab buttons ignore presses until CompleteFetch
    /// clears it; Activate fetches without checking it.
    /// </summary>
    private bool fetching = false;
    protected override void DoStart ()
    {
        myLeagueButton.SetHandler(HandleMyLeague);
        topPlayersButton.SetHandler(HandleTopPlayers);
        tierScroller.SetupScroller();
        topScroller.SetupScroller();
    }

    public override void Activate ()
    {
        LeagueInstance league = GameManager.Player.PVPManager().GetCurrentLeague();
        if(league != null)
        {
            SetupLeagueInfo(league);
        }
        
        leagueHeader.SetActive(league != null);
        // Both lists stay hidden until a fetch result picks one.
        tierScroller.gameObject.SetActive(false);
        topPlayersHeader.SetActive(false);
        topScroller.gameObject.SetActive(false);
        FetchLeaderboard(GameManager.Player.PVPManager().GetCurrentLeagueId());
    }

    private void FetchLeaderboard(string leagueId)
    {
        // A null id starts no request, so the flag and indicator stay off.
        if(leagueId != null)
        {
            fetching = true;
            LoadingIndicator.StartIndicator();
            GameManager.Player.LeaderboardManager().GetLeaderboard(leagueId, HandleFetchComplete, HandleFetchFail);
        }
    }

    private void HandleMyLeague()
    {
        if(!fetching)
        {
            FetchLeaderboard(GameManager.Player.PVPManager().GetCurrentLeagueId());
        }
    }

    private void HandleTopPlayers()
    {
        if(!fetching)
        {
            FetchLeaderboard("top_players");
        }
    }

    private void HandleFetchComplete(LeaderboardInstance board)
    {
        // A board flagged as the user's cohort goes to the tier scroller with the league header;
        // any other goes to the top scroller with the top players header.
        EfficientScroller scroller = board.UserCohort ? tierScroller : topScroller;

        leagueHeader.SetActive(board.UserCohort);
        tierScroller.gameObject.SetActive(board.UserCohort);
        topPlayersHeader.SetActive(!board.UserCohort);
        topScroller.gameObject.SetActive(!board.UserCohort);

        // Looked up by the board's id; SetupLeagueInfo leaves the header unchanged when this is
        // null.
        LeagueInstance league = GameManager.Player.PVPManager().GetLeague(board.LeagueId);
        SetupLeagueInfo(league);
        
        // The current user id, name and ELO are passed to the board before its entries reach the
        // scroller.
        board.UpdateLeaderboardUser(NetworkUtils.Instance.UserId, NetworkUtils.Instance.UserName, GameManager.Player.PVPManager().ELO);

        LeaderboardRowDataProvider dataProvider = scroller.dataProvider as LeaderboardRowDataProvider;
        dataProvider.SetData(board.Entries);
        // FindIndex returns -1 when the user is not listed, and then the scroller is not centred.
        int myIndex = board.Entries.FindIndex(e => e.PlayerId == NetworkUtils.Instance.UserId);
        if(myIndex != -1) 
        {
            scroller.CenterOn(myIndex);
        }
        scroller.panel.SetDirty();

        FinishFetch();
    }

    private void HandleFetchFail(string errorText)
    {
        GameLog.LogAlways("ERROR ON FETCH: " + errorText);

        // no data just complete ( popup should tell them the issue )
        GameManager.DialogManager.ForceDialog<LeaderboardErrorDialog>(null);

        FinishFetch();
    }

    private void FinishFetch()
    {
        // Coroutines cannot start on an inactive object, so a hidden frame completes the fetch at
        // once instead of after the short delay.
        if ( this.gameObject.activeInHierarchy )
        {
            this.StartCoroutine( WaitThenCompleteFetch () );
        }
        else 
        {
            CompleteFetch();
        }
    }

    /// <summary>
    /// Keeps the indicator up for a tenth of a second of scaled time before completing.
    /// </summary>
    IEnumerator WaitThenCompleteFetch ()
    {
        // .1f should be about 6 frames... 
        yield return new WaitForSeconds(0.1f);

        CompleteFetch();
    }

    private void CompleteFetch()
    {
        LoadingIndicator.StopIndicator(false);
        this.fetching = false;
    }

    private void SetupLeagueInfo(LeagueInstance league)
    {
        if(league != null)
        {
            tierIcon.ReplaceTexture(new TextureResourceId(league.GetImage(), "LeagueImages"));
            tierLabel.text = league.GetName();
            // The bonus token is set before GetText so the loot bonus text can use the current
            // value.
            GameManager.TextManager.SetTokenValue("LeagueBonusValue", league.GetPrettyCreditFactorBonus());
            bonusLabel.text = GameManager.TextManager.GetText("PVP_MAIN_LOOT_BONUS");
            tierTrophyRange.text = string.Format("{0} - {1}", league.OfficialBottom,league.OfficialTop);
        }
    }

    private float _nextUpdateTime = 0;

    private void Update()
    {
        // Uses the realtime clock, so the timer label refreshes once per second even when the time
        // scale is zero.
        if (_nextUpdateTime < Time.realtimeSinceStartup)
        {
            // update every second
            _nextUpdateTime = Time.realtimeSinceStartup + UPDATE_CHECK_INTERVAL;
            if (leagueTimerLabel != null)
            {
                leagueTimerLabel.text = GameManager.Player.PVPManager().GetSeasonEndTimeText();                
            }
        }
    }


}
