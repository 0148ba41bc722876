using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Shared helpers and state of the client.
/// </summary>
public class Common
{
    /// <summary>A key derived from the first scene (LogoScene).</summary>
    public static string EE;

    /// <summary>The game-server session of the login reply; HttpClient sends it with each request.</summary>
    public static int AuthType;
    public static long AuthSerial;

    static int s_n32Epoch;
    static float s_fEpochSetAt;

    /// <summary>The server's time in unix seconds: the Time of the last reply, running on since.</summary>
    public static int Epoch
    {
        get { return s_n32Epoch + (int)(Time.realtimeSinceStartup - s_fEpochSetAt); }
        set
        {
            s_n32Epoch = value;
            s_fEpochSetAt = Time.realtimeSinceStartup;
        }
    }

    /// <summary>A time the server gives in unix seconds, in local time.</summary>
    public static DateTime GetTime(string seconds)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(seconds)).LocalDateTime;
    }

    /// <summary>The three-character key of a game server that starts a keyed invite code: the first
    /// three hex digits of the MD5 of its id.</summary>
    public static string GenerateGSKey(string gsId)
    {
        return JsonData.GetMd5(gsId).Substring(0, 3);
    }

    /// <summary>Puts the values in place of $0, $1 ... in the text.</summary>
    public static string FillString(string text, params string[] values)
    {
        for (int i = values.Length - 1; i >= 0; i--)
        {
            text = text.Replace("$" + i, values[i]);
        }
        return text;
    }
}
