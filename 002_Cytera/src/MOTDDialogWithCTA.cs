/*
 * Shows a message of the day with an OK button and a call-to-action button whose text comes from
 * the MOTDInstance. SetMOTD must be called before Start. The action button logs the press, runs
 * the call to action when one was given and closes without OnComplete.
 */
using UnityEngine;

public class MOTDDialogWithCTA : ConstructedTwoButtonDialogWithImage
{
    private MOTDInstance _motd;
    private AbstractCallToAction _cta;

    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    public void SetMOTD(MOTDInstance motd, AbstractCallToAction cta)
    {
        _motd = motd;
        _cta = cta;
    }
    
    void Start()
    {
        DialogComp.TitleWidget.SetTitle(_motd.GetTitle());
        DialogComp.BodyText.text = _motd.GetDescription();
        DialogComp.LeftButtonWidget.SetHandler(HandleClose);
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "MOTD_BUTTON_OK");

        DialogComp.RightButtonWidget.SetHandler(HandleCTA);
        DialogComp.RightButtonWidget.SetText(ButtonType.Unlock, _motd.GetCTAText());

        NGUITextureUtils.ReplaceTexture(DialogComp.Image, new Cytera.Core.TextureResourceId(_motd.GetImageName(), "MissionImages"));

        _dirty = true;
    }

    void HandleClose()
    {
        CloseDialog(false);
    }

    void HandleCTA()
    {
        // The press is logged with the message's Id before the action runs.
        GameManager.ReportingManager.CheckSendLogToServer("INFO_THRESHOLD", ServerLogLevel.INFO, "MOTD", _motd.Id, "Action", "CTA");

        // With a null call to action the press is still logged and the dialog still closes.
        if (_cta != null)
        {
            _cta.Execute();
        }

        CloseDialog(false);
    }
}
