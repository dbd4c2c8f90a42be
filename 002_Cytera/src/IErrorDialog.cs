/// <summary>
/// A dialog that the ReportingManager opens for a client error event.
/// </summary>
public interface IErrorDialog
{
    void SetError(string errorText, bool showDefault = true);
}
