/*
 * Drives the login screen. OnLoad logs in automatically with a saved "PassPort" record, but only
 * for a player whose "loginedGame" key exists. Otherwise, a tap runs UDIDLogin, which follows
 * GameClient's login type. For the ArcSDKAndriod types it polls through two repeating Invokes. For
 * the passport type it logs in by UDID and saves the returned record. Every successful route ends
 * in OnLogin, which stores the invite and auth fields and moves on to the nickname screen or the
 * update screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using LitJson;

public class LoginRegisterUI: MonoBehaviour
{
    GameObject SelectSever;
    public static int PWtype = 2;

    void Start()
    {
        MixpanelControlInterface.Instance.SendEvent("103_Frame_Start");
        FlurryControlInterface.flurryTrackEvent("103_Frame_Start");
    }

    IEnumerator startlogin()
    {
        yield return new WaitForSeconds(2f);
    }

    public void login()
    {
        Debug.Log("___login___");
    }

    void OnDestroy()
    {
        // Clearing isInit on destroy means the next visit to this screen runs ArcSDKAndriod's Init
        // again through RepeatRequest.
        GameClient.Instance.is_logout = false;
        ArcSDKAndriod.isInit = false;
    }

    void OnLoad(UISystem.LoadOperation op)
    {
        // A player who has never finished creating a character gets no automatic login.
        if (ShowBox())
        {
            return;
        }

        if (PlayerPrefs.HasKey("PassPort"))
        {
            // A saved record without a "key" field is deleted, and automatic login is skipped.
            JsonData data = JsonMapper.ToObject(PlayerPrefs.GetString("PassPort"));
            if(data != null)
            {
                if(!data.Contains("key"))
                {
                    PlayerPrefs.DeleteKey("PassPort");
                    PlayerPrefs.Save();
                    return ;
                }
            }
            GameServerLogin.Login(OnLogin);
            // The loading state stays open until OnLogin or OnCheckVersion calls OnLoadOK.
            op.bInLoading = true;
        }
    }

    void OnRefresh(UISystem.LoadOperation op)
    {
        if (ShowBox())
        {
            return;
        }
    }

    void OnClickUDIDLogin()
    {
        // ShowPrivacy returns false, so the tap always goes on to UDIDLogin.
        if (ShowPrivacy())
        {
            return;
        }

        UDIDLogin();
        MixpanelControlInterface.Instance.SendEvent("104_Button_QuickStart");
        FlurryControlInterface.flurryTrackEvent("104_Button_QuickStart");
    }

    /// <summary>
    /// Repeats every 2 seconds until the panel exists and ArcSDKAndriod.isInit is true.
    /// CancelInvoke("setSeverShow") then stops only this method's repeat.
    /// </summary>
    void setSeverShow()
    {
        SelectSever = GameObject.Find("ZENMEFEN/OpenAcrSeverPanel");
        if(SelectSever != null)
        {
            Debug.Log("select Server____________");
            if (ArcSDKAndriod.isInit)
            {
                Debug.Log("ZENMEFEN LOGIN______________________");
                CancelInvoke("setSeverShow");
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
    /// Calls Init with OnLogin as its callback on each tick until isInit becomes true, and then
    /// cancels its own repeat.
    /// </summary>
    void RepeatRequest()
    {
        if (ArcSDKAndriod.isInit)
        {
            Debug.Log("RepeatRequest............");
            CancelInvoke("RepeatRequest");
        }
        else
        {
            Debug.Log("Init..................");
            Singleton<ArcSDKAndriod>.Instance.Init(OnLogin);
        }
        Debug.Log("---------RepeatRequest----------");
    }

    
    public void UDIDLogin()
    {
        Debug.Log("UDID@!!!!!!!!!!!!!");
        MixpanelControlInterface.Instance.SendEvent("105_Button_Login");
        FlurryControlInterface.flurryTrackEvent("105_Button_Login");

        
        if(GameClient.Instance.m_LoginType == GameClient.LoginType.Login_Arc || GameClient.Instance.m_LoginType == GameClient.LoginType.Login_Mobote)
        {
			
			Debug.Log("ACR Loginng.."+"||"+ " modote Logding.................");
            // RepeatRequest starts at once and setSeverShow after 3 seconds, each repeating every
            // 2 seconds. They fire at 0, 2, 4 s and at 3, 5, 7 s until isInit lets them stop.
            InvokeRepeating("RepeatRequest", 0, 2);
            InvokeRepeating("setSeverShow", 3, 2);
        }

        if (GameClient.Instance.m_LoginType == GameClient.LoginType.Login_Passpot)
        {
            Debug.Log("UDID++++++++++++++PassPORT");
            UISystem.Instance.ShowLoading(gameObject);
            Debug.Log("udid IS:" + GameClient.Instance.UDID);

            Ifree.PassPort.LoginByUdid(delegate(Ifree.CallbackData callback)
            {
                if (callback.Success)
                {
                    Debug.Log("INFO____________" + callback.data.ToJson());
                    // returnCode is compared with the JSON string "0". Any other code shows the
                    // message keyed "passport_" plus the code, for example "passport_12".
                    if (!(callback.data["returnCode"].Equals(new JsonData("0"))))
                    {
                        UISystem.Instance.OnLoadOK(gameObject);
                        UISystem.ShowAlphaMsgBox("passport_" + callback.data["returnCode"].ToString());
                    }
                    else if (callback.data.Contains("returnObjs") && callback.data["returnObjs"] != null)
                    {
                        // This saved record is what OnLoad reads on later launches to log in
                        // without a tap.
                        PlayerPrefs.SetString("PassPort", callback.data["returnObjs"].ToJson());
                        PlayerPrefs.Save();
                        GameServerLogin.Login(OnLogin);
                    }
                    else
                    {
                        DebugLog.Log("New UDID incoming! Wait for 3 seconds to relogin");
                        // A success with no returnObjs runs UDIDLogin again 3 seconds later, which
                        // also sends its analytics events again.
                        Invoke("UDIDLogin", 3f);
                    }
                }
                else
                {

                    // A failed passport call ends loading and shows the "http_io" message box.
                    UISystem.Instance.OnLoadOK(gameObject);
                    ShowBox();
                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
                    {
                        Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                        messageBox.Init("http_io", "dialog_sclose");
                    });
                }
            });
           
        }
       
    }

   
    void OnLogin(Response ret)
    {
        // Same handling as ArcInterface.OnLogin: failure shows "http_io", and the optional invite
        // and auth fields are copied when present.
        if (!ret.Success)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            ShowBox();
            UISystem.ShowAlphaMsgBox("http_io");
            return;
        }

        if (ret.Data.Contains("invite"))
        {
            if ((bool)ret.Data["invite"])
                GameClient.Instance.m_ifInvite = true;
            else
                GameClient.Instance.m_ifInvite = false;
        }

         if (ret.Data.Contains("AuthType"))
        {
            Common.AuthType = int.Parse(ret.Data["AuthType"].ToString());
        }
        if (ret.Data.Contains("AuthSerial"))
        {
            Common.AuthSerial = Convert.ToInt64(ret.Data["AuthSerial"].ToString());
        }

        // An "isSetNick" of 0 fetches user info and then opens the update screen; any other value
        // opens the nickname screen.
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

    void OnClickAccountLogin()
    {
        UISystem.Instance.CreateLayer("LoginRegister/AccountLogin/AccountLogin");
    }

    /// <summary>
    /// The update screen opens only after a successful user-info request; a failure ends loading
    /// and shows "http_io".
    /// </summary>
    void OnCheckVersion(Response ret)
    {
        if (ret.Success)
        {
            UISystem.Instance.CreateLayer("Update/UpdateUI");
        }
        else
        {
            DebugLog.Log("OnCheckVersion __________________IS Wrong");
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.ShowAlphaMsgBox("http_io");
        }
    }

    bool ShowBox()
    {
        if (!PlayerPrefs.HasKey("loginedGame"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For a player without "loginedGame", this shows an agree/cancel box and returns true so the
    /// caller stops. Agreeing (result 1) runs UDIDLogin, and any other result quits the
    /// application.
    /// </summary>
    bool ShowWP8Privacy()
    {
        if (!PlayerPrefs.HasKey("loginedGame"))
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", delegate(GameObject layer)
            {
                Agree_Cancel_MsgBox messageBox = layer.GetComponent<Agree_Cancel_MsgBox>();
                messageBox.Init("policy_age");
                messageBox.SetCallback(delegate(int ret)
                {
                    if (ret == 1)
                    {
                        UDIDLogin();
                    }
                    else
                    {
                        Application.Quit();
                    }
                });
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same flow as ShowWP8Privacy, but it uses the iOS box prefab and its own Init.
    /// </summary>
    bool ShowIOSPrivacy()
    {
        if (!PlayerPrefs.HasKey("loginedGame"))
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBoxIOS", delegate(GameObject layer)
            {
                Agree_Cancel_MsgBox messageBox = layer.GetComponent<Agree_Cancel_MsgBox>();
                messageBox.InitIosPrivte();
                messageBox.SetCallback(delegate(int ret)
                {
                    if (ret == 1)
                    {
                        UDIDLogin();
                    }
                    else
                    {
                        Application.Quit();
                    }
                });
            });
            return true;
        }
        return false;
    }
    bool ShowPrivacy()
    {
        return false;
    }
}
