/*
 * Shared sprite names and button identifiers for the HUD, plus a mapping from currency type to its
 * icon sprite.
 */
using UnityEngine;

public class HudConstants
{
    #region currency constants

    public const string CURRENCY_SPRITE_GEMS = "ui_resources_icon_rock";
    public const string CURRENCY_SPRITE_CREDITS = "ui_resources_icon_money";
    public const string CURRENCY_SPRITE_BOUNTIES = "ui_resources_icon_trophy";
    public const string CURRENCY_SPRITE_CASHOLA = "";

    #endregion

    #region button constants

    /// <summary>
    /// HudTop matches these against the lowercased first word of a clicked button's name, so each
    /// value has to stay a single lowercase word.
    /// </summary>
    public const string BUTTON_EVENTS = "events";
    public const string BUTTON_CRATES = "crates";
    public const string BUTTON_CREW = "crew";
    public const string BUTTON_ARENA = "arena";
    public const string BUTTON_REVENGE_DRAWER = "revenge";
    public const string BUTTON_OTHER = "other";
    public const string BUTTON_HINT = "hint";
    public const string BUTTON_GOALS = "goals";
    public const string BUTTON_CREDITS = "credits";
    public const string BUTTON_GEMS = "gems";
    public const string BUTTON_ENERGY = "energy";
    public const string BUTTON_ADD_SPACE = "addspace";

    /// <summary>
    /// Bottom bar buttons in their listed order; BUTTON_REVENGE_DRAWER and the remaining button
    /// constants are not part of it.
    /// </summary>
    public static string[] BOTTOM_BUTTON_LIST =
    {
        BUTTON_EVENTS,
        BUTTON_CRATES,
        BUTTON_CREW,
        BUTTON_ARENA,
        BUTTON_OTHER
    };

    #endregion

    #region tab button constants

    public const string TAB_BUTTON_CREW = "characters";
    public const string TAB_BUTTON_ITEMS = "items";
    public const string TAB_BUTTON_CRATES = "crates";

    public static string[] TAB_BUTTON_LIST =
    {
        TAB_BUTTON_CREW,
        TAB_BUTTON_ITEMS,
        TAB_BUTTON_CRATES
    };

    #endregion

    /// <summary>
    /// Soft maps to the credits icon, PvpMoney to the bounties icon and RealMoney to an empty
    /// string; every other type, including any added later, falls back to the gems icon.
    /// </summary>
    public static string GetCurrencySprite(CurrencyType curType)
    {
        if (curType == CurrencyType.Soft)
        {
            return CURRENCY_SPRITE_CREDITS;
        }
        else if (curType == CurrencyType.PvpMoney)
        {
            return CURRENCY_SPRITE_BOUNTIES;
        }
        else if (curType == CurrencyType.RealMoney)
        {
            return string.Empty;
        }
        else
        {
            return CURRENCY_SPRITE_GEMS;
        }
    }
}
