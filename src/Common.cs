using UnityEngine;

/// <summary>
/// Shared helpers and state of the client.
/// </summary>
public class Common
{
    /// <summary>A key derived from the first scene (LogoScene).</summary>
    public static string EE;
}
