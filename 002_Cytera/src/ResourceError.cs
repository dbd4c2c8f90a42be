using System;
using Cytera.Core;

/// <summary>
/// Called when a resource request fails; timedOut tells a download timeout from other errors.
/// </summary>
public delegate void ResourceError(ResourceId id, string errorMSG, bool timedOut, Exception ex);
