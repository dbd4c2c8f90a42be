/*
 * Change that adjusts the player's maximum energy by the delta, rather than current energy. It
 * reports the direction in the key and the absolute amount in delta, and displays as a generic
 * reward with the energy icon.
 */
using UnityEngine;

public class ModifyMaxEnergyChange : ISimpleDeltaChange
{
    protected override void DoExecute()
    {
        GameManager.Player.EnergyManager().ModifyMax(_delta);
    }

    protected override string JsonKey()
    {
        // A delta of 0 is sent under subtractMaxEnergy.
        return _delta > 0 ? "addMaxEnergy" : "subtractMaxEnergy";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    ///Display
    public override string Title()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_MAX_ENERGY", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_MAX_ENERGY_DETAIL", true);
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
            sprite.spriteName = "ui_resources_icon_energy";
        }
    }

    public override string PrefabName()
    {
        return ChangePrefabUtil.GetPrefabNameForChange("generic", this);
    }
}
