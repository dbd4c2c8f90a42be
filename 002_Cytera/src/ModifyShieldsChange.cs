/*
 * Shield change. Executing it adds the delta to the player's PvP shields, and the JSON sends the
 * direction in the key and the absolute amount in delta. Its display text uses the PvP rating
 * strings.
 */
using UnityEngine;

public class ModifyShieldsChange : ISimpleDeltaChange
{
    /// <summary>
    /// Returns true here, while the energy and currency changes override AddOnly to return false.
    /// </summary>
    protected override bool AddOnly
    {
        get { return true; }
    }

    protected override void DoExecute()
    {
        GameManager.Player.PVPManager().ModifyShields(_delta);
    }

    protected override string JsonKey()
    {
        return _delta > 0 ? "addShields" : "subtractShields";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    ///Display
    public override string Title()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_PVP_RATING", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_PVP_RATING_DETAIL", true);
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
