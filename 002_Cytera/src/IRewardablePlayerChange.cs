using UnityEngine;

public abstract class IRewardablePlayerChange : IPlayerChange
{
	public string escrowId; // if set, indicates that this represents a change that was awarded from escrow

    protected int _resetTier = -1;

    public virtual bool DisplayableMissionReward
    {
        get { return false; }
    }

	protected IRewardablePlayerChange() {}
	
	// Read in the change prototype into this object
    public abstract void ReadChange(ReadableChangePrototype changeProto, bool bombOnFailure = false);
    public abstract string Title();
    public abstract string Description();
    public abstract bool HasSeen();
	public abstract void ApplyToWidget(UIWidget widget);
    public abstract string PrefabName();

    public virtual string CoverPrefabName()
    {
        // The league bonus flag has its own prefab. Otherwise the prefab follows the display tier,
        // e.g. tier 3 gives "UI/3dIconRewardTreasureTier03Prefab".
        if (!string.IsNullOrEmpty(BonusFlag) && string.CompareOrdinal(BonusFlag, "leagueBonus") == 0)
        {
            return "UI/3dIconRewardLeaguePrefab";
        }
        
        return string.Format("UI/3dIconRewardTreasureTier0{0}Prefab", GetDisplayRewardTier());
    }

    public virtual int BaseRewardTier()
    {
        return 1;
    }

    // Used when gambling, force insert higher tier reward
    public void ResetRewardTier(int tier)
    {
        _resetTier = tier;
    }

    // Tier to display rewards as
    public int GetDisplayRewardTier()
    {
        // The default -1 leaves the base tier; a reset can only raise it. E.g. base 2 with reset 4
        // gives 4; reset 1 gives 2.
        return Mathf.Max(BaseRewardTier(), _resetTier);
    }
}
