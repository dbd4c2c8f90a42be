/*
 * Shows the minimum trophy count for each of six league tiers next to its badge. Awake loads the
 * prefab and builds a shared list holding the lowest officialBottom of each league group. It
 * writes those values, in ascending order, into the slots from bronze to champion, and sets fixed
 * badge textures. The list is static, so it is built from the league data when it is first needed
 * and reused by later instances.
 */
using Cytera.Core;
using System.Collections.Generic;
using System.Linq;

public class PVPLeagueInfoDialog : BaseStandardDialog
{
    /// <summary>
    /// Shown for any slot beyond the number of groups found.
    /// </summary>
    private const string UNKNOWN_TROPHY = "?+";

    public PVPMoreInfoComponent DialogComp;

    /// <summary>
    /// Static, so the values read on first use are kept for every later dialog.
    /// </summary>
    static List<int> _trophyValues = new List<int>();

    public PVPLeagueInfoDialog()
    {
    }

    public override bool BackButtonClosesDialog
    {
        get { return true; }
    }

    void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/LeaguesInfoDialog");
        _comp = _prefab.GetComponentInChildren<PVPMoreInfoComponent>();
        DialogComp = _comp as PVPMoreInfoComponent;

        // populate the league lowest trophy list the first time we need it
        PopulateTrophyList();
        
        DialogComp.bronzeTrophyCount.text = GetTrophyForSlot(0);
        DialogComp.silverTrophyCount.text = GetTrophyForSlot(1);
        DialogComp.goldTrophyCount.text = GetTrophyForSlot(2);
        DialogComp.platinumTrophyCount.text = GetTrophyForSlot(3);
        DialogComp.diamondTrophyCount.text = GetTrophyForSlot(4);
        DialogComp.championTrophyCount.text = GetTrophyForSlot(5);

        NGUITextureUtils.ReplaceTexture(DialogComp.bronzeTrophyIcon, new TextureResourceId("ui_pvp_league_bronze", "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        NGUITextureUtils.ReplaceTexture(DialogComp.silverTrophyIcon, new TextureResourceId("ui_pvp_league_silver", "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        NGUITextureUtils.ReplaceTexture(DialogComp.goldTrophyIcon, new TextureResourceId("ui_pvp_league_gold", "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        NGUITextureUtils.ReplaceTexture(DialogComp.platinumTrophyIcon, new TextureResourceId("ui_pvp_league_platinum", "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        NGUITextureUtils.ReplaceTexture(DialogComp.diamondTrophyIcon, new TextureResourceId("ui_pvp_league_diamond", "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        NGUITextureUtils.ReplaceTexture(DialogComp.championTrophyIcon, new TextureResourceId("ui_pvp_league_champion", "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));

        DialogComp.SingleButtonWidget.SetHandler(OnCloseClicked);
    }

    private void OnCloseClicked()
    {
        CloseDialog();
    }

    private void PopulateTrophyList()
    {
        // An empty list means it still needs building. If the league data yields no entries, it
        // stays empty and is tried again on the next Awake.
        if (_trophyValues.Count == 0)
        {
            // Maps each league group to the smallest officialBottom among its leagues. Example:
            // group leagues with bottoms 400 and 200 give that group 200.
            Dictionary<string, int> valueForGroup = new Dictionary<string, int>();
            foreach (LeaguePrototype league in GameManager.DataManager.GetLeagues())
            {
                if (valueForGroup.ContainsKey(league.group))
                {
                    if (league.officialBottom < valueForGroup[league.group])
                    {
                        valueForGroup[league.group] = league.officialBottom;
                    }
                }
                else
                {
                    valueForGroup.Add(league.group, league.officialBottom);
                }
            }

            // Group names are dropped. Sorting ascending puts the lowest threshold in slot 0.
            _trophyValues = valueForGroup.Values.ToList();
            _trophyValues.Sort();
        }
    }

    private string GetTrophyForSlot(int slot)
    {
        // Example: with values [0, 400, 1200], slot 1 gives "400+" and slot 4 gives "?+".
        return _trophyValues.Count > slot ? string.Format("{0}+", _trophyValues[slot]) : UNKNOWN_TROPHY;
    }
}
