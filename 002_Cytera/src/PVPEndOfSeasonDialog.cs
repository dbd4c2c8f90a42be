/*
 * Presents the player's end-of-season summary and any season rewards. The summary covers the final
 * league's icon, name and trophy range, cohort place, trophies, wins and personal-best markers.
 * SetDialogInfo fills the labels from a SeasonEndMessage and then tries to show the rewards.
 * OnEnable tries again, because rewards are only started while the object is active in the
 * hierarchy. The _shownRewards flag limits this to once, whichever call gets there first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPEndOfSeasonDialog : BaseStandardDialog
{
    public EndOfSeasonComponent DialogComp;
    private SeasonEndMessage _seasonEndMessage;
    private LeagueInstance _endLeague;

    /// <summary>
    /// Set once rewards are handled, even when the message has none, so neither SetDialogInfo nor
    /// OnEnable handles them again.
    /// </summary>
    private bool _shownRewards;

    public PVPEndOfSeasonDialog()
    {
    }

    public override bool BackButtonClosesDialog
    {
        get { return true; }
    }

    void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/EndOfSeasonDialog");
        _comp = _prefab.GetComponentInChildren<EndOfSeasonComponent>();
        DialogComp = _comp as EndOfSeasonComponent;

        DialogComp.SingleButtonWidget.SetHandler(OnCloseClicked);
    }

    public void SetDialogInfo(SeasonEndMessage endMessage)
    {
        _seasonEndMessage = endMessage;
        // The league comes from the message's League value, not from the player's current league.
        _endLeague = GameManager.Player.PVPManager().GetLeague(endMessage.League);
        NGUITextureUtils.ReplaceTexture(DialogComp.leagueIcon, new Cytera.Core.TextureResourceId(_endLeague.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        UILabel leagueLabelBig = DialogComp.leagueLabelBig;
        string leagueName = _endLeague.GetName();
        DialogComp.leagueLabelSmall.text = leagueName;
        leagueLabelBig.text = leagueName;
        DialogComp.leagueTrophyRangeLabel.text = string.Format("{0} - {1}", _endLeague.OfficialBottom, _endLeague.OfficialTop);
        DialogComp.cohortPlaceLabel.text = endMessage.Position.ToString();
        DialogComp.trophiesLabel.text = endMessage.ELO.ToString();
        DialogComp.battlesWonLabel.text = endMessage.Wins.ToString();

        // Each personal-best marker is shown only when its matching flag in the message is set.
        DialogComp.leaguePersonalBest.SetActive(endMessage.BestLeague);
        DialogComp.placePersonalBest.SetActive(endMessage.BestPlace);
        DialogComp.trophiesPersonalBest.SetActive(endMessage.BestElo);
        DialogComp.battlesPersonalBest.SetActive(endMessage.BestWins);

        TryShowRewards();
    }

    void OnEnable()
    {
        TryShowRewards();
    }

    void TryShowRewards()
    {
        // if we're already active and haven't shown the rewards yet, show them with a short delay
        if (gameObject.activeInHierarchy && !_shownRewards && _seasonEndMessage != null)
        {
            _shownRewards = true;
            // With an empty DisplayRewards list, the rewards container is hidden and no coroutine
            // starts.
            bool hasRewards = _seasonEndMessage.DisplayRewards.Count > 0;
            DialogComp.rewardsContainer.SetActive(hasRewards);
            if (hasRewards)
            {
                StartCoroutine(WaitThenShowRewards(_seasonEndMessage.DisplayRewards));
            }
        }
    }

    System.Collections.IEnumerator WaitThenShowRewards(List<IRewardablePlayerChange> rewards)
    {
        // Waits one frame before handing the list to the rewards frame.
        yield return null;
        DialogComp.rewardsFrame.SetAndShowRewards(rewards);
    }

    private void OnCloseClicked()
    {
        CloseDialog();
    }
}
