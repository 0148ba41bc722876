using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The passport (account) JSON of the signed-in player, kept in PlayerPrefs "PassPort": the
/// passport's session "key", USER_ID, and the chosen game server (GS_ID, GS_DESC, GS_IP, GS_PORT ...).
/// </summary>
public static class UserPassportData
{
    /// <summary>Stores the passport JSON, as the device login does.</summary>
    public static void writePassPort(string json)
    {
        PlayerPrefs.SetString("PassPort", json);
        PlayerPrefs.Save();
    }

    /// <summary>The stored passport; null when there is none or it is not JSON.</summary>
    public static JsonData readPassPort()
    {
        try
        {
            return JsonMapper.ToObject(PlayerPrefs.GetString("PassPort"));
        }
        catch (Exception)
        {
            return null;
        }
    }
}
