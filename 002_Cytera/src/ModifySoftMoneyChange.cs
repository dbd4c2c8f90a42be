/*
 * Signed soft money change. Executing it adjusts the SoftMoney currency by the delta, and the JSON
 * sends the direction in the key and the absolute amount. Its reward tier scales with the amount.
 */
using UnityEngine;

public class ModifySoftMoneyChange : ISimpleDeltaChange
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
        GameManager.Player.CurrencyManager().ModifyCurrency(CurrencyType.SoftMoney, _delta);
    }

    protected override string JsonKey()
    {
        return _delta > 0 ? "addSoftMoney" : "subtractSoftMoney";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    public override int BaseRewardTier()
    {
        // Integer division runs before FloorToInt, giving one tier per 250, capped at 5: 600/250 =
        // 2 gives tier 3, any amount up to 249 gives tier 1, and 1000 or more gives tier 5.
        return Mathf.Min(5, Mathf.FloorToInt(_delta / 250) + 1);
    }

    //Display
    public override string Title()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_SOFT_MONEY", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_SOFT_MONEY_DETAIL", true);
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
            sprite.spriteName = "ui_resources_icon_money";
        }
    }

    public override string PrefabName()
    {
        return ChangePrefabUtil.GetPrefabNameForChange("generic", this);
    }
}
