/// <summary>
/// Maps a notification key to the badge count shown for it. Crew sums unseen cards and parts, while
/// characters and items count each one alone. Arena and revenge count recent battles for the main
/// and drawer history views. Events gives 1 or 0, depending on whether a mission MOTD is available,
/// and any other key gives 0.
/// </summary>
public class NotifManager
{
    public int GetNotif(string notif)
    {
        if (notif == "crew") {
            return GameManager.Player.InventoryManager().UnseenCards() +
                    GameManager.Player.InventoryManager().UnseenParts();
        }
        else if (notif == "characters") {
            return GameManager.Player.InventoryManager().UnseenCards();
        }
        else if (notif == "items") {
            return GameManager.Player.InventoryManager().UnseenParts();
        }
        else if (notif == "arena") {
            return GameManager.Player.PVPManager().RecentHistoryCount();
        }
        else if (notif == "revenge") {
            return GameManager.Player.PVPManager().RecentDrawerHistoryCount();
        }
        else if (notif == "events") {
            if (GameManager.Player.MOTDManager().GetNext(MOTDType.Mission) != null)
                return 1;
            else
                return 0;
        }
        else {
            return 0;
        }
    }
}
