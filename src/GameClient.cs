using System;
using System.Collections;
using UnityEngine;

public delegate void Callback();

/// <summary>
/// The application root: version, language, login type, next-frame calls and scene loading.
/// Lives on its own object that scene loads keep.
/// </summary>
public class GameClient : MonoBehaviour
{
    public enum LoginType
    {
        Login_Passpot,
        Login_Arc,
        Login_Mobote,
    }

    static GameClient s_instance;

    public string m_strGameVersion = "1.0.0";
    public string m_strLanguage = "EN";
    public LoginType m_LoginType = LoginType.Login_Passpot;
    public bool m_ifInvite = false;
    public bool is_logout = false;
    public bool m_bGuideStepSimulate = false;

    public static GameClient Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("GameClient");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<GameClient>();
            }
            return s_instance;
        }
    }

    /// <summary>This device's id, as the passport knows it.</summary>
    public string UDID
    {
        get { return Ifree.PassPort.DeviceId; }
    }

    /// <summary>The LOGIN_TYPE setting (Passpot, Arc or Mobote) picks the login path.</summary>
    void Awake()
    {
        string type = Environment.GetEnvironmentVariable("LOGIN_TYPE");
        if (!string.IsNullOrEmpty(type))
        {
            m_LoginType = (LoginType)Enum.Parse(typeof(LoginType), "Login_" + type);
        }
    }

    /// <summary>Once a frame, a profile changed on the client (UserInfo's dirty flag) is handed on
    /// to the screens as OnUpdateUserInfo.</summary>
    void Update()
    {
        if (UserData.Instance.Info != null)
        {
            UserData.Instance.Info.Broadcast();
        }
    }

    public static void IniMuheAD()
    {
        Debug.Log("muhe_adv_lib: advert service ready");
    }

    /// <summary>Runs the callback in the next frame.</summary>
    public void NextTick(Callback cb)
    {
        StartCoroutine(Later(cb, null));
    }

    /// <summary>Runs the callback after that many seconds.</summary>
    public void NextTick(Callback cb, int seconds)
    {
        StartCoroutine(Later(cb, new WaitForSeconds(seconds)));
    }

    IEnumerator Later(Callback cb, object wait)
    {
        yield return wait;
        cb();
    }

    /// <summary>
    /// The settings' "clear": drops the downloaded pictures kept for this session, so that they are
    /// fetched again.
    /// </summary>
    public void clearVersion()
    {
        UserData.Instance.m_objTextureData.Clear();
    }

    public void LoadScene(string name)
    {
        Application.LoadLevel(name);
    }

    /// <summary>A scene's screen is the view of its name, opened as the root layer.</summary>
    void OnLevelWasLoaded(int level)
    {
        UISystem.Instance.CreateLayer(Application.loadedLevelName);
    }
}
