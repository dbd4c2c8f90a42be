/*
 * Change that raises or lowers the player's card capacity by the delta. It is sent as addMaxCards
 * or subtractMaxCards with the absolute delta and shown as a generic reward.
 */
using UnityEngine;

public class ModifyMaxCardsChange : ISimpleDeltaChange
{
    protected override void DoExecute()
    {
        GameManager.Player.InventoryManager().ModifyMaxCards(_delta);
    }

    protected override string JsonKey()
    {
        // Zero counts as subtract, and the magnitude always goes in delta, so -10 becomes
        // subtractMaxCards with delta 10.
        return _delta > 0 ? "addMaxCards" : "subtractMaxCards";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    public override string Title()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_MAX_CARDS", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_MAX_CARDS_DETAIL", true);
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

    public override string PrefabName()
    {
        return ChangePrefabUtil.GetPrefabNameForChange("generic", this);
    }
}
