/*
 * Resolves the active locale code. A value set through OverrideLocale wins; otherwise the
 * platform's preferred language is mapped onto the CULTURE_ constants, with unrecognised languages
 * falling back to en_US. Further helpers map a code to a culture group or to a font resource name.
 */
using System;
using Cytera.Core;
using UnityEngine;

public static class LocaleData
{
    public const string CULTURE_ENGLISH = "en_US";
    public const string CULTURE_FRENCH = "fr_FR";
    public const string CULTURE_ITALIAN = "it_IT";
    public const string CULTURE_GERMAN = "de_DE";
    public const string CULTURE_SPANISH = "es_LA";
    public const string CULTURE_PORTUGUESE = "pt_br";
    public const string CULTURE_KOREAN = "ko_KR";
    public const string CULTURE_CHINESE_SIMPLIFIED = "zh_cn";
    public const string CULTURE_CHINESE_TRADITIONAL = "zh_tw";
    public const string CULTURE_JAPANESE = "ja_JP";
    public const string CULTURE_RUSSIAN = "ru_RU";

    public enum CultureGroup
    {
        Western,
        Eastern,
        Slavic
    }

    /// <summary>
    /// Null or empty means no override, and GetLocaleString then asks the platform on every call.
    /// </summary>
    private static string _overrideCurrentLocale = null;

    public static string GetLocaleString()
    {
        if (!String.IsNullOrEmpty(_overrideCurrentLocale))
        {
            return _overrideCurrentLocale;
        }

        return GetDefaultLocaleString();
    }

    public static void OverrideLocale(string newLocale)
    {
        _overrideCurrentLocale = newLocale;
    }

    public static string GetDefaultLocaleString()
    {
        IPlatformService platformService = ServiceLocator.GetService<IPlatformService>();
        string preferredLanguage = platformService.GetPreferredLanguage();
        // Any value that already contains an underscore is returned unchanged, so it need not
        // match one of the constants above; e.g. pt_PT passes straight through.
        if (preferredLanguage.IndexOf("_", StringComparison.Ordinal) > -1)
        {
            return preferredLanguage;
        }

        // Only bare language codes reach here, and matching is on the lowercased string, so EN and
        // en both give en_US.
        switch (preferredLanguage.ToLower())
        {
            case "en": return CULTURE_ENGLISH;
            case "fr": return CULTURE_FRENCH;
            case "it": return CULTURE_ITALIAN;
            case "de": return CULTURE_GERMAN;
            case "es": return CULTURE_SPANISH;
            case "pt": return CULTURE_PORTUGUESE;
            case "ru": return CULTURE_RUSSIAN;

            case "ko": return CULTURE_KOREAN;
            case "zh-hans": return CULTURE_CHINESE_SIMPLIFIED;
            case "zh-hant": return CULTURE_CHINESE_TRADITIONAL;
            // Plain zh is split by platform region: TW gives zh_tw, and every other region gives
            // zh_cn.
            case "zh":
                if (platformService.GetRegion() == "TW")
                {
                    return CULTURE_CHINESE_TRADITIONAL;
                }
                else
                {
                    return CULTURE_CHINESE_SIMPLIFIED;
                }

            case "ja": return CULTURE_JAPANESE;

            default:
                return CULTURE_ENGLISH;
        }
    }

    /// <summary>
    /// Maps a Unity SystemLanguage to a code. Chinese always maps to simplified, and any language
    /// not listed is logged and treated as English.
    /// </summary>
    public static string GetCultureName(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.English: return CULTURE_ENGLISH;
            case SystemLanguage.French: return CULTURE_FRENCH;
            case SystemLanguage.Italian: return CULTURE_ITALIAN;
            case SystemLanguage.German: return CULTURE_GERMAN;
            case SystemLanguage.Spanish: return CULTURE_SPANISH;
            case SystemLanguage.Portuguese: return CULTURE_PORTUGUESE;
            case SystemLanguage.Russian: return CULTURE_RUSSIAN;
            case SystemLanguage.Korean: return CULTURE_KOREAN;
            case SystemLanguage.Chinese: return CULTURE_CHINESE_SIMPLIFIED;
            case SystemLanguage.Japanese: return CULTURE_JAPANESE;
        }
        
        GameLog.Log(String.Format("Unsupported {0} {1}", "SystemLanguage", language));
        return CULTURE_ENGLISH;
    }

    /// <summary>
    /// With no argument, the current locale from GetLocaleString is grouped.
    /// </summary>
    public static CultureGroup GetCultureGroup(String cultureName = null)
    {
        if (cultureName == null)
        {
            cultureName = GetLocaleString();
        }

        // Matching is exact and case-sensitive against the constants, so a code such as zh_CN
        // arriving through the underscore path falls to Western.
        switch (cultureName)
        {
            case CULTURE_KOREAN: 
            case CULTURE_CHINESE_SIMPLIFIED: 
            case CULTURE_CHINESE_TRADITIONAL: 
            case CULTURE_JAPANESE:
                return CultureGroup.Eastern;
            case CULTURE_RUSSIAN: 
                return CultureGroup.Slavic;
            default: 
                return CultureGroup.Western;
        }
    }

    public static string GetFontResourceName(string cultureName)
    {
        // Codes shorter than two characters are logged and get null. English codes also get null,
        // and all other codes get a named font resource.
        if (String.IsNullOrEmpty(cultureName) || cultureName.Length < 2)
        {
            GameLog.Log(String.Format("Invalid {0} {1}", "SystemLanguage", cultureName));
            return null;
        }
        else if (cultureName.StartsWith("en", StringComparison.Ordinal))
        {
            return null;
        }
        
        // Japanese gets its own font; every other non-English code shares the second one.
        if (cultureName.StartsWith("ja", StringComparison.Ordinal))
        {
            return "AxisStd-Regular";
        }

        return "ArialUnicode";
    }
};
