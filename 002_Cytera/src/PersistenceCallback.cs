/// <summary>
/// Called when a persistence or connection request has succeeded.
/// </summary>
public delegate void PersistenceCallback();
