/// <summary>
/// A callback with no arguments and no result, run on completion.
/// </summary>
public delegate void OnCompleteDelegate();
