/// <summary>
/// Plain pair of notification time in minutes and display text.
/// </summary>
public class LocalNotificationMessage
{
    public double time;
    public string message;
}
