using Cytera.Core;

/// <summary>
/// Called by a NameMapNode for a name it lacks; it may add the missing child before the lookup is
/// retried.
/// </summary>
public delegate void MissingCallback(ResourceId id, ResourceError errorCallback);
