/*
 * Fills one row from an entry, showing the highlighted variant when the entry belongs to the local
 * user and the plain one otherwise. Rank movement is shown by exactly one of four markers, chosen
 * by IsNew and the sign of Delta.
 */
using UnityEngine;
using Cytera.Core;
using Cytera.Mix.SDK;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDFManager;

public class LeaderboardRow : MonoBehaviour
{
    public GameObject row;
    public UILabel positionLabel;
    public UILabel trophiesLabel;
    public UILabel nameLabel;

    public GameObject highlightedRow;
    public UILabel highlightedPositionLabel;
    public UILabel highlightedTrophiesLabel;
    public UILabel highlightedNameLabel;

    public UILabel rankUpLabel;
    public UILabel rankDownLabel;
    public GameObject rankUp;
    public GameObject rankDown;
    public GameObject rankEqual;
    public GameObject rankNew;

    public void SetEntry(LeaderboardEntry entry)
    {
        // A null entry returns early and leaves the row showing what it held before.
        if(entry == null)
        {
            return;
        }

        bool isMe = (entry.PlayerId == NetworkUtils.Instance.UserId);

        // Only the visible variant's labels are written; the hidden one keeps its old text.
        if(isMe)
        {
            highlightedPositionLabel.text = entry.Rank.ToString();
            highlightedNameLabel.text = entry.Name;
            highlightedTrophiesLabel.text = entry.Score.ToString();
        }
        else
        {
            positionLabel.text = entry.Rank.ToString();
            nameLabel.text = entry.Name;
            trophiesLabel.text = entry.Score.ToString();
        }

        highlightedRow.SetActive(isMe);
        row.SetActive(!isMe);

        rankNew.SetActive(entry.IsNew);
        // we do both and disable one because we have no 'text' support
        // and we want the 'up'/'down' text to pop/stay in the same place irregardless of delta size
        rankDownLabel.text = rankUpLabel.text = entry.Delta.ToString();

        // A Delta of -3 on an entry that is not new shows rankDown with both labels reading -3; a
        // new entry hides all three and shows rankNew.
        rankUp.SetActive(!entry.IsNew && entry.Delta > 0);
        rankDown.SetActive(!entry.IsNew && entry.Delta < 0);
        rankEqual.SetActive(!entry.IsNew && entry.Delta == 0);
    }
}
