/*
 * XP change applied through the player's level manager. It is reported as addXp or subtractXp with
 * the absolute delta and displayed as a generic reward with the goals icon.
 */
using UnityEngine;

public class ModifyXPChange : ISimpleDeltaChange
{
    protected override void DoExecute()
    {
        // AdminLevelUpTransaction builds one of these with a delta that is one more than the gap
        // between XP and MaxXP.
        GameManager.Player.LevelManager().ModifyXP(_delta);
    }

    protected override string JsonKey()
    {
        return _delta > 0 ? "addXp" : "subtractXp";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    ///Display
    public override string Title()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_XP", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_XP_DETAIL", true);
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
            sprite.spriteName = "ui_button_goals";
        }
    }

    public override string PrefabName()
    {
        return ChangePrefabUtil.GetPrefabNameForChange("generic", this);
    }
}
