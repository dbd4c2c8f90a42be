/*
 * Fills up to three labels once at start: a localized opening, a data property value and a
 * localized ending, so a cost sentence reads in the current language.
 */
using UnityEngine;

public class LocalizeUIEnergyCost : MonoBehaviour {

    public	UILabel		_MessageBegin;
    public	string		_LocKeyMessageBegin;
    
    public	UILabel		_MessagePropConstant;
    public	string		_PropConstant;
    
    public	UILabel		_MessageEnd;
    public	string		_LocKeyMessageEnd;
    
    
	void Start () 
	{
        if(_MessageBegin != null)
        {
            _MessageBegin.text = GameManager.TextManager.GetText(_LocKeyMessageBegin);
        }
        if(_MessagePropConstant != null)
        {
            // Concatenating with an empty string turns whatever GetProp returns into label text.
            _MessagePropConstant.text = "" + GameManager.DataManager.GetProp(_PropConstant);
        }
        if(_MessageEnd != null)
        {
            _MessageEnd.text = GameManager.TextManager.GetText(_LocKeyMessageEnd);
        }
	}
}
