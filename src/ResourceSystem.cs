using UnityEngine;

/// <summary>
/// Loads an asset by its Resources path and hands it to the callback.
/// </summary>
public static class ResourceSystem
{
    public delegate void OnLoad(Object asset);

    public static void Load(string path, OnLoad cb)
    {
        Object asset = Resources.Load(path);
        if (cb != null)
        {
            cb(asset);
        }
    }
}
