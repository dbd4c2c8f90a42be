/// <summary>
/// The native social network bridge that FacebookService drives.
/// </summary>
public interface IFacebookPlatform
{
    void Login();
    void Logout();
    string GetAccessToken();
    void LogActivity(string appName, string activity, string objectType, string objectUrl);
    void PublishStream(string message, string picture, string name, string link, string caption, string description);
    bool OpenUrl(string url, string sourceApplication);
}
