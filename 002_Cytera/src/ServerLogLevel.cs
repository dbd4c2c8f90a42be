/// <summary>
/// Level of a log entry sent to the server.
/// </summary>
public enum ServerLogLevel
{
    TRACE,
    INFO,
    WARN,
    ERROR
}
