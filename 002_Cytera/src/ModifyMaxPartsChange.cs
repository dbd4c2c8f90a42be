/*
 * Change that adjusts the player's parts capacity by the delta and is reported as addMaxParts or
 * subtractMaxParts with the absolute amount. It displays as a generic reward with the same crew
 * icon as card capacity.
 */
using UnityEngine;

public class ModifyMaxPartsChange : ISimpleDeltaChange
{
    protected override void DoExecute()
    {
        GameManager.Player.InventoryManager().ModifyMaxParts(_delta);
    }

    protected override string JsonKey()
    {
        return _delta > 0 ? "addMaxParts" : "subtractMaxParts";
    }

    protected override void DoGenerateJson()
    {
        // Mathf.Abs drops the sign, so direction comes only from the key: 5 gives addMaxParts and
        // -5 gives subtractMaxParts, both with delta 5.
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    public override string Title()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_MAX_PARTS", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_MAX_PARTS_DETAIL", true);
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
