using System.Globalization;
using UnityEngine;

/// <summary>
/// The music and sound-effect volumes (0 to 1, full by default), kept on the device (PlayerPrefs).
/// Nothing plays sound here; the settings screen switches them on (1) and off (0).
/// </summary>
public static class AudioSystem
{
    const string BGM_KEY = "BGMVolume";
    const string SFX_KEY = "SFXVolume";

    public static float BGMVolume
    {
        get
        {
            return Read(BGM_KEY);
        }
        set
        {
            Write(BGM_KEY, value);
        }
    }

    public static float SFXVolume
    {
        get
        {
            return Read(SFX_KEY);
        }
        set
        {
            Write(SFX_KEY, value);
        }
    }

    static float Read(string key)
    {
        float value;
        if (float.TryParse(PlayerPrefs.GetString(key, "1"), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return Mathf.Clamp01(value);
        }
        return 1.0f;
    }

    static void Write(string key, float value)
    {
        PlayerPrefs.SetString(key, Mathf.Clamp01(value).ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }
}
