/// <summary>
/// Facebook login state and sharing; the platform's answers arrive through FacebookCallback.
/// </summary>
public interface IFacebookService
{
    void Login();
    void Logout();
    bool IsLoggedIn();
    string GetId();
    string GetAccessToken();
    void LogActivity(string appName, string activity, string objectType, string objectUrl);
    void PublishStream(string message, string picture, string name, string link, string caption, string description);
    bool OpenUrl(string url, string sourceApplication);
    void FacebookCallback(string message);
}
