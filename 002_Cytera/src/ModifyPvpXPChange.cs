/*
 * PvP XP delta change that reports addPvpXp or subtractPvpXp with the absolute delta, and opts out
 * of mission reward display.
 */
using UnityEngine;

public class ModifyPvpXPChange : ISimpleDeltaChange
{
    public override bool DisplayableMissionReward 
    {
        get { return false; }
    }

    protected override void DoExecute()
    {
    }

    protected override string JsonKey()
    {
        return _delta > 0 ? "addPvpXp" : "subtractPvpXp";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    ///Display
    public override string Title()
    {
        return "DEPRECATED";
    }

    public override string Description()
    {
        return "DEPRECATED";
    }

    public override bool HasSeen()
    {
        return true;
    }

    public override void ApplyToWidget(UIWidget widget)
    {
        UISprite sprite = widget as UISprite;
        if (sprite != null)
        {
            sprite.spriteName = "ui_crewsymbol";
        }
    }

    /// <summary>
    /// Returns the plain generic prefab name directly instead of going through ChangePrefabUtil, so
    /// it never gets the _Bonus suffix.
    /// </summary>
    public override string PrefabName()
    {
        return "GenericRewardPrefab";
    }
}
