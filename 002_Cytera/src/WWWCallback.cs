using UnityEngine;

/// <summary>
/// Called with the finished download of a pooled request.
/// </summary>
public delegate void WWWCallback(WWW www);
