// The partner-platform ("Arc") SDK stand-in: the project's glue over a platform SDK that is not
// here. Plain, not rebuilt: Init initialises the platform, signs this device in through the passport
// stand-in (the platform's account is the device's), stores that passport as the device login does,
// tells the ArcInterface object (the object of that name that receives the SDK's messages), if there
// is one, and logs into the game server, calling back with its login Response.
// Built with the game's classes (src/Game.csproj), as it uses Singleton and Response.
using System;
using LitJson;
using UnityEngine;

public class ArcSDKAndriod : Singleton<ArcSDKAndriod>
{
    /// <summary>The platform has been initialised (the login screen clears it when it closes).</summary>
    public static bool isInit;

    /// <summary>The platform account was created by the last login.</summary>
    public static bool IsNewPlayer;

    /// <summary>The platform's user id of the signed-in player.</summary>
    public string m_ARCUid;

    public void Init(Action<Response> callback)
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        Debug.Log("[ArcSDK] initialised");
        Ifree.PassPort.LoginByUdid(delegate(Ifree.CallbackData data)
        {
            JsonData objs = data.data["returnObjs"];
            if (!data.Success || !data.data["returnCode"].Equals("0") || objs == null)
            {
                Debug.Log("[ArcSDK] login refused: " + data.data.ToJson());
                callback(new Response(null));
                return;
            }
            m_ARCUid = objs["USER_ID"].ToString();
            IsNewPlayer = objs["NEW_ACCOUNT"].Equals("Y");
            UserPassportData.writePassPort(objs.ToJson());
            Debug.Log("[ArcSDK] logged in " + m_ARCUid);
            GameObject receiver = GameObject.Find("ArcInterface");
            if (receiver != null)
            {
                receiver.SendMessage("didLogin", null, SendMessageOptions.DontRequireReceiver);
                receiver.SendMessage("onLoginSuccess", null, SendMessageOptions.DontRequireReceiver);
            }
            GameServerLogin.Login(callback);
        });
    }
}
