/*
 * Signed PvP money change. Executing it adjusts the PvpMoney currency by the delta, and the JSON
 * gives the direction in the key and the amount in delta. It displays as a generic reward with the
 * bounty sprite.
 */
using UnityEngine;

public class ModifyPvpMoneyChange : ISimpleDeltaChange
{
    protected override bool AddOnly {
        get {
            return false;
        }
    }

    protected override void DoExecute()
    {
        GameManager.Player.CurrencyManager().ModifyCurrency(CurrencyType.PvpMoney, _delta);
    }

    protected override string JsonKey()
    {
        // Zero and negative deltas both map to subtractPvpMoney.
        return _delta > 0 ? "addPvpMoney" : "subtractPvpMoney";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    ///Display
    public override string Title()
    {
        // The title shows the raw signed delta, while the JSON always sends the absolute value.
        return GameManager.TextManager.GetText("REWARD_DESC_PVP_MONEY", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_PVP_MONEY_DETAIL", true);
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
            sprite.spriteName = "bounty";
        }
    }

    public override string PrefabName()
    {
        return ChangePrefabUtil.GetPrefabNameForChange("generic", this);
    }
}
