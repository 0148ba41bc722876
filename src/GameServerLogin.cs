using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Logs into the game server chosen in the stored passport: posts the passport's user id and key
/// (and the invite code kept with it at registration) to "user.php?do=Login" there. The Response
/// reaches the callback in a later frame, also when no passport is stored (a network error then).
/// </summary>
public static class GameServerLogin
{
    public static void Login(Action<Response> callback)
    {
        JsonData passport = UserPassportData.readPassPort();
        WWWForm form = new WWWForm();
        form.AddField("Uid", Field(passport, "USER_ID"));
        form.AddField("key", Field(passport, "key"));
        if (Field(passport, "invite_code") != string.Empty)
        {
            form.AddField("InviteCode", Field(passport, "invite_code"));
        }
        HttpClient.Instance.Request("user.php?do=Login", form, delegate(Response res)
        {
            callback(res);
        });
    }

    static string Field(JsonData passport, string key)
    {
        return passport == null ? string.Empty : Common.JsonText(passport, key);
    }
}
