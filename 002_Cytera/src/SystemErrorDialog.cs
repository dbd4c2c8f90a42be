/*
 * Shows a system error and restarts the game when the button or back is pressed. The body is built
 * from a default text and an optional error detail. A single flag makes the restart run once:
 * after a 0.25 second wait, TryRestart(false) is called and the dialog closes.
 */
using System.Collections;
using UnityEngine;

public class SystemErrorDialog : ConstructedSingleButtonDialog, IErrorDialog
{
    private string _errorText;
    /// <summary>
    /// English fallback, used only until Start replaces it with the localized SYSTEM_ERROR_BODY and
    /// re-renders.
    /// </summary>
    private string _defaultText = "We encountered an error. Please close the application and try again. If the error persists, please contact support.";
    private bool _showDefault = true;
    private bool _buttonActive = true;


    private void Start()
    {
        _defaultText = GameManager.TextManager.GetText("SYSTEM_ERROR_BODY", true);

        DialogComp.TitleWidget.SetTitleByKey("SYSTEM_ERROR_TITLE");
        DialogComp.SingleButtonWidget.SetHandler(ClickButton);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_ERROR_BUTTON");

        ShowErrorText();
    }

    /// <summary>
    /// Safe to call before Start; the text renders once the prefab exists and again in Start.
    /// </summary>
    public void SetError(string errorText, bool showDefault = true)
    {
        _errorText = errorText;
        _showDefault = showDefault;
        ShowErrorText();
    }

    private void ShowErrorText()
    {
        if (_prefab != null)
        {
            string errorText = string.Empty;

            if (_showDefault)
            {
                errorText = _defaultText;
                if (_errorText != null)
                {
                    // For example, with error "timeout" the body is the default text, a blank
                    // line, then the caption followed by "timeout".
                    errorText = string.Format("{0}\n\n{1} {2}", errorText, GameManager.TextManager.GetText("SYSTEM_ERROR_CAPTION", true), _errorText);
                }
            }
            else
            {
                // Without the default text the body is only the caption and the error.
                errorText = string.Format("{0} {1}", GameManager.TextManager.GetText("SYSTEM_ERROR_CAPTION", true), _errorText);
            }

            DialogComp.SetBodyText(errorText);
        }
    }

    private void ClickButton()
    {
        if (_buttonActive)
        {
            // Cleared before the coroutine starts, so repeated clicks or back presses start only
            // one restart.
            _buttonActive = false;
            StartCoroutine(WaitThenRestart());
        }
    }

    private IEnumerator WaitThenRestart()
    {
        yield return new WaitForSeconds(0.25f);
        // Restart is requested before the dialog closes.
        GameManager.Instance.TryRestart(false);
        CloseDialog(true);
    }

    public override bool HandleBackButton(BackButtonEvent evt)
    {
        ClickButton();
        return true;
    }
}
