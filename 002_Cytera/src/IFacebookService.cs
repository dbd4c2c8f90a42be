/// <summary>
/// Social network login state and sharing; the platform's answers arrive through FacebookCallback.
/// </summary>
public interface IFacebookService
{
    void Login();
    void Logout();
    bool IsLoggedIn();
    string GetId();
    string GetAccessToken();
    void PublishStream(string message, string picture, string name, string link, string caption, string description);
    void FacebookCallback(string message);
}
