/*
 * Picks the start screen's logo and tap-to-start textures for the current locale, once, at Start.
 * Locales without their own logo reuse the English logo with a localized tap-to-start image. A
 * locale string that matches no case leaves whatever textures the two UITextures already held.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour
{

    public UITexture logo;
    public UITexture tapToStart;

    /// <summary>
    /// There are only six logo variants; French, German, Japanese, Portuguese and Spanish use
    /// logoEN.
    /// </summary>
    public Texture logoEN;
    public Texture logoHANS;
    public Texture logoHANT;
    public Texture logoIT;
    public Texture logoKR;
    public Texture logoRU;

    public Texture tapToStartEN;
    public Texture tapToStartHANS;
    public Texture tapToStartHANT;
    public Texture tapToStartIT;
    public Texture tapToStartKR;
    public Texture tapToStartPT;
    public Texture tapToStartFR;
    public Texture tapToStartDE;
    public Texture tapToStartES;
    public Texture tapToStartJP;
    public Texture tapToStartRU;

    public void Start()
    {

        // The switch matches strings exactly and is case-sensitive. The labels mix lowercase
        // region codes (zh_cn, pt_br) with uppercase ones (en_US), and each must match the
        // returned string exactly.
        switch (LocaleData.GetLocaleString())
        {

			case "zh_cn":
				logo.mainTexture = logoHANS;
				tapToStart.mainTexture = tapToStartHANS;
				break;

			case "zh_tw":
				logo.mainTexture = logoHANT;
				tapToStart.mainTexture = tapToStartHANT;
				break;
        
			case "en_US":
				logo.mainTexture = logoEN;
				tapToStart.mainTexture = tapToStartEN;
				break;

			case "fr_FR":
                logo.mainTexture = logoEN;
                tapToStart.mainTexture = tapToStartFR;
				break;

			case "de_DE":
                logo.mainTexture = logoEN;
                tapToStart.mainTexture = tapToStartDE;
				break;

			case "it_IT":
                logo.mainTexture = logoIT;
                tapToStart.mainTexture = tapToStartIT;
				break;

			case "ru_RU":
                logo.mainTexture = logoRU;
                tapToStart.mainTexture = tapToStartRU;
				break;
        
			case "ja_JP":
                logo.mainTexture = logoEN;
                tapToStart.mainTexture = tapToStartJP;
				break;

			case "ko_KR":
                logo.mainTexture = logoKR;
                tapToStart.mainTexture = tapToStartKR;
				break;
        
			case "pt_br":
                logo.mainTexture = logoEN;
                tapToStart.mainTexture = tapToStartPT;
				break;
        
			case "es_LA":
                logo.mainTexture = logoEN;
                tapToStart.mainTexture = tapToStartES;
				break;
        }
    }
}
