/*
 * Handles login results on an object that persists across scenes and sends the player on to the
 * next screen. OnLogin reads the server's login response and copies the invite flag and the auth
 * fields into GameClient and Common. It then either requests user info, whose reply OnCheckVersion
 * turns into the update screen, or opens the nickname screen. setSeverShow brings the server panel
 * forward once ArcSDKAndriod reports it is initialised, and onLoginSuccess clears the cached user
 * and guide state.
 */
using UnityEngine;
using System;
using LitJson;

public class ArcInterface : MonoBehaviour
{

    GameObject SelectSever;
    bool _DefalutOn = false;


    void Start()
    {
        // DontDestroyOnLoad keeps this component alive through scene loads, so methods invoked on
        // it by name later still find it.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void didLogout()
    {
    }

    /// <summary>
    /// _DefalutOn changes only for two values: "false" sets it to true, and "true" clears it only
    /// when it is already set. Any other string leaves it as it is, and so does "true" while it is
    /// false.
    /// </summary>
    public void arcGameOn(String on)
    {
        Debug.Log("___________________________________________" + "arcGameOn!::::::" + on);
        if (on == "true" && _DefalutOn == true)
        {
            _DefalutOn = false;
        }
        else if (on == "false")
        {
            _DefalutOn = true;
        }
    }

    /// <summary>
    /// 退出游戏的响应方法
    /// </summary>
    public void onLogoutSuccess()
    {
    }

    private void didRegister()
    {
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<Register");
    }

    /// <summary>
    /// 登录成功的响应方法
    /// </summary>
    void onLoginSuccess()
    {
        // Cached user and guide data are dropped before the new session, and the logged-out flag
        // is then cleared.
        UserData.Instance.Clear();
        Singleton<GuideSystem>.Instance.Clear();
        UserData.Instance.logOut = false;
    }
    private void didLogin()
    {
    }

    /// <summary>
    /// Does nothing until the panel at this path exists and ArcSDKAndriod.isInit is true.
    /// CancelInvoke() with no argument then stops every Invoke pending on this component.
    /// </summary>
    void setSeverShow()
    {
        SelectSever = GameObject.Find("ZENMEFEN/OpenAcrSeverPanel");
        if (SelectSever != null)
        {
            Debug.Log("select Server____________");
            if (ArcSDKAndriod.isInit)
            {
                Debug.Log("ZENMEFEN LOGIN______________________");
                CancelInvoke();
                UISystem.Instance.OnLoadOK(gameObject);

                if (ArcSDKAndriod.IsNewPlayer)
                {
                    Debug.Log("ZENMEFEN 11 LOGIN______________________");
                    UISystem.Instance.OnLoadOK(gameObject);
                    SelectSever.transform.localPosition = new Vector3(0, 0, -50);
                }
            }
        }
    }

    /// <summary>
    /// 服务器登录
    /// </summary>
    void OnLogin(Response ret)
    {
        // On failure the loading state ends and the "http_io" message is shown, and no field of
        // the response is read.
        if (!ret.Success)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            ShowBox();
            UISystem.ShowAlphaMsgBox("http_io");
            return;
        }

        // "invite" is optional; when it is absent, m_ifInvite keeps whatever value it had before.
        if (ret.Data.Contains("invite"))
        {
            if ((bool)ret.Data["invite"])
                GameClient.Instance.m_ifInvite = true;
            else
                GameClient.Instance.m_ifInvite = false;
        }

        // AuthType and AuthSerial are converted through their string form, so a non-numeric value
        // throws a FormatException here.
        if (ret.Data.Contains("AuthType"))
        {
            Common.AuthType = int.Parse(ret.Data["AuthType"].ToString());
        }
        if (ret.Data.Contains("AuthSerial"))
        {
            Common.AuthSerial = Convert.ToInt64(ret.Data["AuthSerial"].ToString());
        }
        

        Debug.Log("_______________+++++++++Onlogin22222" + ret.ToJson());
        // "isSetNick" must be present. A value of 0 fetches user info and leads to the update
        // screen; any other number opens the nickname screen.
        if (int.Parse(ret.Data["isSetNick"].ToString()) == 0)
        {
            HttpClient.Instance.Request("user.php?do=GetUserinfo", null, OnCheckVersion);
        }
        else
        {
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.Instance.CreateLayer("LoginRegister/SetNickUI");
        }
    }
    /// <summary>
    /// 检查版本
    /// </summary>
    void OnCheckVersion(Response ret)
    {
        Debug.Log("user.php?do=GetUserinfo______________:" + ret.ToJson());
        if (ret.Success)
        {
            UISystem.Instance.CreateLayer("Update/UpdateUI");
        }
        else
        {
            Debug.Log("OnCheckVersion __________________IS Wrong");
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.ShowAlphaMsgBox("http_io");
        }
    }

    /// <summary>
    /// 邀请回调
    /// </summary>
    private void inviteResult(String userInfo)
    {
        Debug.Log("inviteResult: " + userInfo);
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (layer) =>
        {
            Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
            messageBox.Init("Sharesend", "dialog_sclose");

        });
        
    }

    /// <summary>
    /// Returns true only while PlayerPrefs has no "loginedGame" key; SetNickInterface writes that
    /// key once a nickname is accepted.
    /// </summary>
    bool ShowBox()
    {
        if (!PlayerPrefs.HasKey("loginedGame"))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 取消登录
    /// </summary>
    void onCancelLogin()
    {

    }

}
