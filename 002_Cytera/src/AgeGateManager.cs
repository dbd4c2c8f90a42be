using Cytera.Core;
using UnityEngine;

/// <summary>
/// Applies the age gate: while the world data enables it, a player under KID_AGE, or one who gave
/// no age, is a child, and ads, the social network, offer walls and unconfirmed in-app purchases
/// are closed to them. Nothing here lifts the gate for a child.
/// </summary>
public class AgeGateManager
{
    public const int KID_AGE = 13;

    private bool _gateEnabled;
    private int _age = -1;
    private string _countryCode = string.Empty;
    private bool _iapGateConfirmed;

    /// <summary>
    /// Runs after the age gate dialog, once the world data is in.
    /// </summary>
    public void Init()
    {
        ReadAge();
        _countryCode = ServiceLocator.GetService<IPlatformService>(false).GetRegion();
        _iapGateConfirmed = false;
        GameLog.Log(string.Format("[AgeGateManager] gate={0} age={1} country={2}", _gateEnabled, _age, _countryCode), "AGE_GATE");
    }

    /// <summary>
    /// No age given (-1) counts as a child.
    /// </summary>
    public bool IsKid()
    {
        return _gateEnabled && _age < KID_AGE;
    }

    public bool IsBurstlyAllowed()
    {
        return !IsKid();
    }

    public bool IsFacebookAllowed()
    {
        return !IsKid();
    }

    public bool IsTapjoyAllowed()
    {
        return !IsKid();
    }

    /// <summary>
    /// Whether push notifications must use the texts written for children.
    /// </summary>
    public bool IsPushKidsAllowed()
    {
        return IsKid();
    }

    /// <summary>
    /// Whether a child must confirm the purchase disclaimer before the in-app shop opens.
    /// </summary>
    public bool IsIapGateAllowed()
    {
        return IsKid() && !_iapGateConfirmed;
    }

    /// <summary>
    /// The disclaimer was confirmed; it is not asked again this session.
    /// </summary>
    public void ConfirmIapGate()
    {
        _iapGateConfirmed = true;
    }

    public string GetAgeGateCountryCode()
    {
        return _countryCode;
    }

    /// <summary>
    /// Reports the age just given in the age gate dialog.
    /// </summary>
    public void LogAnalytics()
    {
        ReadAge();
        GameAnalytics.LogAgeGate(_age);
    }

    private void ReadAge()
    {
        _gateEnabled = GameManager.DataManager.GetPropAsInt("EnabledAgeGate", false) == 1;
        _age = PlayerPrefs.GetInt(DeviceProfileManager.AGE_GATE_PREF_KEY, -1);
    }
}
