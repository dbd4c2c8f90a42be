using Cytera.Core;

/// <summary>
/// Logs an error when a condition the code relies on does not hold; execution goes on.
/// </summary>
public static class Assert
{
    public static void Test(bool condition, string message = "Assert failed")
    {
        if (!condition)
        {
            GameLog.LogError("[Assert] " + message);
        }
    }
}
