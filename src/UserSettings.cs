using UnityEngine;

/// <summary>
/// The player's settings kept on the device (PlayerPrefs): auto battle, off by default.
/// </summary>
public static class UserSettings
{
    const string AUTO_BATTLE_KEY = "AutoBattle";

    public static bool AutoBattle
    {
        get
        {
            return PlayerPrefs.GetString(AUTO_BATTLE_KEY, "0") == "1";
        }
        set
        {
            PlayerPrefs.SetString(AUTO_BATTLE_KEY, value ? "1" : "0");
            PlayerPrefs.Save();
        }
    }
}
