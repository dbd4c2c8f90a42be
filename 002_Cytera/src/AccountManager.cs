using Cytera.Core;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Links the player to an account of a social or game network. When the account already belongs
/// to another player, the player may switch to that player, which restarts the game signed in as
/// them; a declined switch is not offered again until the flags are reset by a new sign-in.
/// </summary>
public class AccountManager
{
    /// <summary>
    /// Clears the declined switch, so the next link may offer it again.
    /// </summary>
    public void ResetFlags()
    {
        PlayerPrefs.DeleteKey(ConfigConstants.PLAYER_SETTINGS_DECLINE_SWITCH_ACCOUNT);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The server answers with the player that owns the account: userId, name and the token to
    /// sign in as them.
    /// </summary>
    public void LinkAccountWithSocialId(string networkCode, string socialId)
    {
        GameLog.Log(string.Format("[AccountManager] Linking {0} account {1}", networkCode, socialId), "INTEGRATION");
        ServiceLocator.GetService<IPersistenceService>(true).LinkExternalNetwork(OnLinked, OnLinkFailed, networkCode, socialId);
    }

    private void OnLinked(JSONNode data)
    {
        string userId = data["userId"];
        if (!string.IsNullOrEmpty(userId) && userId != NetworkUtils.Instance.UserId)
        {
            if (PlayerPrefs.GetInt(ConfigConstants.PLAYER_SETTINGS_DECLINE_SWITCH_ACCOUNT, 0) == 1)
            {
                return;
            }
            string token = data["token"];
            SwitchAccountDialog dialog = GameManager.DialogManager.ForceDialog<SwitchAccountDialog>();
            dialog.SetBodyText(GameManager.TextManager.GetText("LINK_EXTERNAL_SWITCH_ACCOUNT", "Name", data["name"]));
            dialog.OnConfirmSwitch = delegate
            {
                NetworkUtils.Instance.AuthorizationToken = token;
                GameManager.Instance.TryRestart(true);
            };
            dialog.OnDeclineSwitch = delegate
            {
                PlayerPrefs.SetInt(ConfigConstants.PLAYER_SETTINGS_DECLINE_SWITCH_ACCOUNT, 1);
                PlayerPrefs.Save();
            };
        }
        else if (PlayerPrefs.GetInt(ConfigConstants.PLAYER_SETTINGS_SHOWN_LINKED_DIALOG, 0) == 0)
        {
            // The linked account is explained the first time only.
            PlayerPrefs.SetInt(ConfigConstants.PLAYER_SETTINGS_SHOWN_LINKED_DIALOG, 1);
            PlayerPrefs.Save();
            GameManager.DialogManager.ForceDialog<LinkExternalNetworkDialog>().SetBodyText(GameManager.TextManager.GetText("LINK_EXTERNAL_ADVICE"));
        }
    }

    private void OnLinkFailed(string error)
    {
        GameLog.Log("[AccountManager] Linking failed: " + error, "INTEGRATION");
        GameManager.DialogManager.ForceDialog<LinkExternalNetworkErrorDialog>().OnConfirm = OpenSupport;
    }

    private void OpenSupport()
    {
        Application.OpenURL(GameManager.DataManager.GetProp("URLSupport"));
    }
}
