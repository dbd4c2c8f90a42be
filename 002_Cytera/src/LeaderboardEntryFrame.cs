/*
 * Fills a frame's name, rank and score labels from one entry; the sprites and other labels are
 * left untouched here.
 */
using UnityEngine;
using Cytera.Core;
using Cytera.Mix.SDK;
using Cytera.Valrevex.Common;

public class LeaderboardEntryFrame : MonoBehaviour
{

    public UILabel Rank;
    public UISprite RankImage;
    public UILabel Name;
    public UILabel BattlesWon;
    public UISprite ScoreImage;
    public UILabel Score;
    public UISprite _FrameActive;
    public UISprite _FrameInactive;

    public void Activate (LeaderboardEntry entry)
    {
        Name.text = entry.Name;
        Rank.text = entry.Rank.ToString();
        Score.text = entry.Score.ToString();
    }

}
