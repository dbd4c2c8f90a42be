/*
 * Signed energy change. Executing it adds the delta to the player's energy. The JSON key names the
 * direction and the data holds the magnitude, and the display methods present it as a generic
 * energy reward.
 */
using UnityEngine;

public class ModifyEnergyChange : ISimpleDeltaChange
{
    public ModifyEnergyChange() : base()
    {
    }
	
    public ModifyEnergyChange(int delta) : base()
    {
		this.SetDelta(delta);
    }

    /// <summary>
    /// Turns an energy cost into a negative delta: a cost of 5 becomes -5, which is sent as
    /// subtractEnergy with delta 5.
    /// </summary>
    public ModifyEnergyChange(IEnergyDeductor deductor) : base()
    {
		this.SetDelta(-(deductor.EnergyCost()));
    }

    protected override bool AddOnly {
        get {
            return false;
        }
    }
    protected override void DoExecute()
    {
        GameManager.Player.EnergyManager().Modify(_delta, false);
    }

    protected override string JsonKey()
    {
        // A zero delta falls through to the subtract key, sent with delta 0.
        return _delta > 0 ? "addEnergy" : "subtractEnergy";
    }

    protected override void DoGenerateJson()
    {
        dataNode["delta"] = Mathf.Abs(_delta);
    }

    ///Display
    public override string Title()
    {
        // The title shows the signed delta, so a deduction shows its minus sign even though the
        // JSON sends the absolute value.
        return GameManager.TextManager.GetText("REWARD_DESC_ENERGY", "Amount", _delta.ToString());
    }

    public override string Description()
    {
        return GameManager.TextManager.GetText("REWARD_DESC_ENERGY_DETAIL", true);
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
