/*
 * Swaps a CCText's font and material to a unicode set for non-Western locales, both at start and
 * whenever an UpdateFontsEvent arrives.
 */
using Cytera.Core;
using UnityEngine;

[ RequireComponent(typeof(CCText))]
public class ManageCCTextFont : MonoBehaviour {
    public CCFont unicodeFont;
    public Material fontMaterial;

    private void Start() {
        GameManager.EventManager.AddListener<UpdateFontsEvent>(HandleUpdateFonts);  
        SetFont();      
    }

    private void OnDestroy() {
        // Pairs with the listener added in Start.
        GameManager.DetachListener<UpdateFontsEvent>(HandleUpdateFonts);
    }

    private bool HandleUpdateFonts(UpdateFontsEvent evt) {
        SetFont();             
        return false;
    }

    private void SetFont() {
        LocaleData.CultureGroup cultureGroup = LocaleData.GetCultureGroup(null);
        // Western locales leave the current font and material as they are.
        if (cultureGroup != LocaleData.CultureGroup.Western) {
            CCFont ccFont = unicodeFont;
            gameObject.GetComponent<CCText>().Font = ccFont;
            gameObject.GetComponent<MeshRenderer>().material = fontMaterial;
        }
    }
}
