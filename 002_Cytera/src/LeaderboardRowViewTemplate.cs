/*
 * Sizes and fills one scroller cell for a leaderboard row, hiding the row when the provider gives
 * no entry for its index.
 */
using UnityEngine;
using Cytera.Mix.SDK;

public class LeaderboardRowViewTemplate : ScrollerViewTemplate
{
    public LeaderboardRow row;
    public BoxCollider bounds;

    /// <summary>
    /// Width and height come from the BoxCollider's size whatever the orientation argument is.
    /// </summary>
    public override float GetWidth(EfficientScroller.Orientation orientation = EfficientScroller.Orientation.HORIZONTAL)
    {
        return bounds.size.x;
    }

    public override float GetHeight(EfficientScroller.Orientation orientation = EfficientScroller.Orientation.HORIZONTAL)
    {
        return bounds.size.y;
    }
    
    public override void SetData(ScrollerDataProvider dataProvider, int index, EfficientScroller.Orientation orientation)
    {
        base.SetData(dataProvider, index, orientation);

        // A null provider, an out of range index or a non-entry item all lead to a hidden row.
        LeaderboardEntry entry = dataProvider != null ? dataProvider.GetItem(index, typeof (LeaderboardEntry)) as LeaderboardEntry : null;
        if (entry != null)
        {
            row.SetEntry(entry);
            row.gameObject.SetActive(true);
        }
        else
        {
            row.gameObject.SetActive(false);
        }
    }
}
