/// <summary>
/// Holds the API paths, status codes and error texts that network commands share. Paths are
/// relative: a command passes one to NetworkUtils.GetFullURL, as the save-all command does with
/// API_SAVE_ALL.
/// </summary>
public class NetworkConstants
{
    public const string API_AUTH = "api/authenticate";
    public const string API_REGISTER = "api/register";
    public const string API_START_GAME = "api/startgame";
    public const string API_GET_WORLD = "api/getWorld";
    public const string API_GET_HELPERS = "api/getHelpers";
    public const string API_RESOURCES = "api/resources";
    public const string API_LINK_EXTERNAL_NETWORK = "api/linkExternalNetwork";
    public const string API_UNLINK_EXTERNAL_NETWORK = "api/unlinkExternalNetwork";
    public const string API_SUSPEND = "api/suspend";
    public const string API_RESUME = "api/resume";
    public const string API_BATCHED = "api/multiple";
    public const string API_SAVE_ALL = "api/saveAll";
    public const string API_GET_PVP_HISTORY = "api/getBattlesHistory";
    public const string API_GET_LEAGUES = "api/getLeagues";
    public const string API_RENAME_USER = "api/rename";    

    /// <summary>
    /// Codes above 599 fall outside the HTTP status range, so only this server gives them meaning.
    /// </summary>
    public const int HTTP_STATUS_GENERAL_ERROR = 500;
    public const int HTTP_STATUS_UNSUPPORTED_CLIENT = 915;
    public const int HTTP_STATUS_SERVER_CHANGED = 668;
    public const int HTTP_STATUS_MULTIPLE_DEVICES = 669;
    public const int HTTP_STATUS_SERVER_ON_FIRE = 666;
    public const int HTTP_STATUS_FORCE_WORLD_UPDATE = 433;
    public const int HTTP_STATUS_AUTH_USER_NOT_FOUND = 901;
    public const int HTTP_STATUS_INVALID_USER_NAME = 409;
    public const int HTTP_STATUS_VALIDATION_FAILED = 418;    

    /// <summary>
    /// Unlike the numeric codes above, these two are error message texts, written all in lower
    /// case.
    /// </summary>
    public const string HTTP_ERROR_NOT_ENOUGH_PVP_MONEY_LOWER = "not enough pvp money";
    public const string HTTP_ERROR_RECHARGE_TOO_MUCH_ENERGY = "try to recharge too much energy";
}
