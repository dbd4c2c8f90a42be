using System;
using UnityEngine;
using Cytera.Core;
using Cytera.Mix.SDK;
using Cytera.Valrevex.Common;

/// <summary>
/// Shows a bar when stored cards or parts are over their limits, and otherwise the main message of
/// any current warning HUD message.
/// </summary>
public class TopHudWarningBar : InitDependentMonoBehavior
{
    /// <summary>
    /// Game object with the object bar. This needs to be hooked up while editting so that it can be enabled or disabled automatically.
    /// </summary>
    public GameObject WarningMessageContainer;

    /// <summary>
    /// Text that shows the warning message. This needs to be hooked up while editting to show the message.
    /// </summary>
    public UILabel WarningMessageText;

    /// <summary>
    /// Threshold message being shown
    /// </summary>
    private string thresholdMessage;

    protected override void DoStart()
    {
        // Hide warning at first.
        WarningMessageContainer.SetActive(false);
        // confirm any card or part limits have been updated whenever we enter a new level
        GameManager.EventManager.AddListener<CheckThresholdEvent>(this.HandleThresholdCheck);
        // Runs once at start so the bar is right before the first CheckThresholdEvent arrives.
        UpdateWarning();
    }

    private void OnDestroy()
    {
        GameManager.DetachListener<CheckThresholdEvent>(this.HandleThresholdCheck);
    }

    private bool HandleThresholdCheck(CheckThresholdEvent evt)
    {
        UpdateWarning();
        // Returns false for every CheckThresholdEvent this bar handles.
        return false;
    }

    public void UpdateWarning()
    {
        // if we happen to indicate warning to equal null, we will set it to false, other wise make sure it is on
        string warningMessage = GetWarningMessage();
        if (String.IsNullOrEmpty(warningMessage))
        {
            WarningMessageContainer.SetActive(false);
            thresholdMessage = null;
        }
        else
        {
            // The label is only rewritten when the text changes. Hiding clears the stored message,
            // so if the same message comes back the container is shown again.
            if(warningMessage != thresholdMessage)
            {
                thresholdMessage = warningMessage;
                if (!String.IsNullOrEmpty(thresholdMessage))
                {
                    if (!WarningMessageContainer.activeInHierarchy)
                    {
                        WarningMessageContainer.gameObject.SetActive(true);
                    }
                    WarningMessageText.text = thresholdMessage;
                }
            }
        }
    }

    /// <summary>
    /// Actually process the warning bar to show.
    /// </summary>
    private string GetWarningMessage()
    {
        string textKey = null;

        // Any positive overage counts; zero or a negative value means the player is within the
        // limit.
        bool aboveCardLimit = (GameManager.Player.InventoryManager().OverCardLimit > 0);
        bool aboveCraftableLimit = (GameManager.Player.InventoryManager().OverPartLimit > 0);
        // Both limits exceeded takes priority over either one alone, so the combined text replaces
        // the two single ones.
        if (aboveCardLimit && aboveCraftableLimit)
        {
            textKey = "THRESHOLD_ALL";
        }
        else if (aboveCardLimit)
        {
            textKey = "THRESHOLD_CARDS";
        }
        else if (aboveCraftableLimit)
        {
            textKey = "THRESHOLD_PARTS";
        }

        if (textKey != null)
        {
            // Returns localized text for the key, not the key itself.
            return GameManager.TextManager.GetText(textKey);
        }
        else
        {
            // show the hud warning message
            WarningHudMessageInstance warning = GameManager.Player.HudMessageManager().GetHudMessage<WarningHudMessageInstance>();
            if (warning != null)
            {
                return warning.GetMainMessage();
            }
        }
        

        // Null means no warning, and UpdateWarning then hides the bar.
        return null;
    }
}
