using Cytera.Core;

/// <summary>
/// Called with the loaded resource when a resource request succeeds.
/// </summary>
public delegate void ResourceReady<T>(ResourceId id, T resource);
