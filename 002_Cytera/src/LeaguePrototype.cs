using System.Collections.Generic;

/// <summary>
/// An arena league: the rating band it covers and what it pays out.
/// </summary>
public class LeaguePrototype
{
    public string id;
    public string name;
    public string image;
    public string group;
    public int officialTop;
    public int officialBottom;
    public int promotionAt;
    public int maxCohortCap;
    public int pvpMaxArenaBattles;
    public float creditBonusFactor;
    public List<int> battleBounties = new List<int>();
    public string promoteCardId;
    public List<string> rewardDesc = new List<string>();
}
