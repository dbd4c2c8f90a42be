using Cytera.Core;
using UnityEngine;

/// <summary>
/// 
/// Utility script to respond to font changes.
/// This is similar in spirit of LocalizeUILabel, in that it modifies labels
/// at runtime under certain circumstances.
/// 
/// In the Battle Scene, we show two TresureDetailCardController Prefabs
/// to show the cost and power level of obtained treasures.
/// 
/// These labels are initialized before we know what langauge we're using,
/// so this is necessary to dynamically update them when we learn it.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ManageUILabelFont : MonoBehaviour {
    public FontManager.Face face = FontManager.Face.Black;
    
    private void Start() {
        GameManager.EventManager.AddListener<UpdateFontsEvent>(HandleUpdateFonts, EventManager.Priority.DEFAULT);
        SetFont();        
    }

    private void OnEnable()
    {
        // Reapplies the font on every enable, so labels hidden during a font change pick it up
        // when shown.
        SetFont();
    }

    private void OnDestroy() {
        GameManager.DetachListener<UpdateFontsEvent>(HandleUpdateFonts);
    }

    private bool HandleUpdateFonts(UpdateFontsEvent evt) {
        // Only events for this label's face change it; other faces are ignored.
        if (evt.face == face) {
            SetFont();	
		}        
        return false;
    }

    private void SetFont() {
        gameObject.GetComponent<UILabel>().trueTypeFont = GameManager.FontManager.GetFontByFace(face);
    }
}
