/*
 * Shows a message of the day with title, description and image taken from an MOTDInstance. SetMOTD
 * must be called before Start, which reads _motd.
 */
using UnityEngine;

public class MOTDDialogNoCTA : ConstructedSingleButtonDialogWithImage
{
    private MOTDInstance _motd;
    
    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    public void SetMOTD(MOTDInstance motd)
    {
        _motd = motd;
    }
    

    void Start()
    {
        DialogComp.TitleWidget.SetTitle(_motd.GetTitle());
        DialogComp.BodyText.text = _motd.GetDescription();
        DialogComp.SingleButtonWidget.SetHandler(HandleClose);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "MOTD_BUTTON_OK");

        // Replace with correct texture
        NGUITextureUtils.ReplaceTexture(DialogComp.Image, new Cytera.Core.TextureResourceId(_motd.GetImageName(), "MissionImages"));
    }


    void HandleClose()
    {
        // Passing false skips OnComplete, whereas the back button path closes with the default of
        // true.
        CloseDialog(false);
    }
}
