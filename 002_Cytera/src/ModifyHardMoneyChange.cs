/*
 * Signed hard money change. Executing it adjusts the HardMoney currency by the delta, and the JSON
 * gives the direction in the key and the magnitude in delta. It displays as a generic reward with
 * the rock icon and counts as a displayable mission reward.
 */
using UnityEngine;

public class ModifyHardMoneyChange : ISimpleDeltaChange
{
    public override bool DisplayableMissionReward 
    {
        get { return true; }
    }

    protected override bool AddOnly {
        get {
            return false;
        }
    }
    protected override void DoExecute()
    {
        GameManager.Player.CurrencyManager().ModifyCurrency(CurrencyType.HardMoney, _delta);
    }

    protected override string JsonKey()
    {
        // The sign lives only in the key, because DoGenerateJson writes Mathf.Abs: -30 is sent as
        // subtractHardMoney with delta 30.
        return _delta > 0 ? "addHardMoney" : "subtractHardMoney";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    public override int BaseRewardTier()
    {
        // One tier per unit, capped at 5: a delta of 2 gives tier 3, and any delta of 4 or more
        // gives tier 5.
        return Mathf.Min(5, _delta + 1);
    }

    //Display
    public override string Title()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_HARD_MONEY", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_HARD_MONEY_DETAIL", true);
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
            sprite.spriteName = "ui_resources_icon_rock";
        }
    }

    public override string PrefabName()
    {
        return ChangePrefabUtil.GetPrefabNameForChange("generic", this);
    }
}
