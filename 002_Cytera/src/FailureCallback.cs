/// <summary>
/// Called with the error text when a server request fails.
/// </summary>
public delegate void FailureCallback(string error);
