/*
 * Runs character creation: the player picks a sex, a nickname and, when invited, an invite code.
 * OnLoad sets up the form, loads the last-name, male-name and female-name tables for the current
 * language one after another, and reports lost point 1. OnClickStart rejects names that contain
 * filtered characters and otherwise posts the name, code and sex. OnAckEnterGame then saves
 * "loginedGame", reports lost point 2, sends the register events and opens the update screen.
 * OnClickRandom builds names from the loaded tables.
 */
using UnityEngine;
using LitJson;
using System.Text;
using System;
using System.Text.RegularExpressions;

public class SetNickInterface : MonoBehaviour
{
    public UITexture m_objWomanBackground;
    public UITexture m_objManBackground;
    public UISprite m_objIconSex;
    public UISprite m_objIconCode;
    public UIInput m_objName;
    public UIInput m_objCode;
    public GameObject m_objRandomButton;
    public GameObject m_objLeft;
    public GameObject m_objRight;
    public GameObject maleLab;
    public GameObject femaleLab;

    public float m_fKeyboardHeight = 300;

    string keyboardText = string.Empty;
    bool ifShowKeyboard = true;

    JsonData m_objLastNameTable;
    JsonData m_objManNameTable;
    JsonData m_objWomanNameTable;

    int m_n32Sex;


    #region  Load

    void OnLoad(UISystem.LoadOperation op)
    {
        GameObject registerScreen = GameObject.Find("AccountLogin_Register");
        if (registerScreen != null)
        {
            registerScreen.SetActive(false);
        }

        // The invite code starts as "sg1234", and the code field and its icon are shown only when
        // login set m_ifInvite.
        m_objCode.text = "sg1234";
        // The random-name button is shown only for "ZH_CN".
        if (GameClient.Instance.m_strLanguage == "ZH_CN")
        {
            m_objRandomButton.SetActive(true);
        }
        else
        {
            m_objRandomButton.SetActive(false);
        }
        m_objCode.gameObject.SetActive(false);
        m_objIconCode.gameObject.SetActive(false);
        if (GameClient.Instance.m_ifInvite)
        {
            m_objCode.gameObject.SetActive(true);
            m_objIconCode.gameObject.SetActive(true);
        }
        String filename = "last_name_" + Singleton<LanguageSystem>.Instance.CurrentLanguage;
        String datafile = "Language/" + filename;


        // The loads are nested, so each table is requested only after the previous one has
        // arrived. A null asset stops the chain, and any later tables stay null.
        ResourceSystem.Load(datafile, delegate(UnityEngine.Object asset)
        {
            if (asset == null)
            {
                return;
            }
            TextAsset textAsset = asset as TextAsset;

            m_objLastNameTable = JsonMapper.ToObject(textAsset.text);
            Resources.UnloadAsset(textAsset);
            filename = "man_name_" + Singleton<LanguageSystem>.Instance.CurrentLanguage;
            datafile = "Language/" + filename;

            ResourceSystem.Load(datafile, delegate(UnityEngine.Object asset1)
            {
                if (asset1 == null)
                {
                    return;
                }
                textAsset = asset1 as TextAsset;

                m_objManNameTable = JsonMapper.ToObject(textAsset.text);
                Resources.UnloadAsset(textAsset);
                filename = "woman_name_" + Singleton<LanguageSystem>.Instance.CurrentLanguage;
                datafile = "Language/" + filename;

                ResourceSystem.Load(datafile, delegate(UnityEngine.Object asset2)
                {
                    if (asset2 == null)
                    {
                        return;
                    }
                    textAsset = asset2 as TextAsset;

                    m_objWomanNameTable = JsonMapper.ToObject(textAsset.text);
                    Resources.UnloadAsset(textAsset);
                });
            });
        });
        // Man is the default sex on opening. With "EN" this also fills in a random name straight
        // away.
        OnClickMan();

        WWWForm post = new WWWForm();
        post.AddField("LostPoint", "1");
        HttpClient.Instance.Request("user.php?do=EditLostPoint", post, OnAckLostPoint);
    }
    #endregion

    void Update()
    {
        if(UserData.Instance.Info != null)
        Debug.Log(UserData.Instance.Info.invite);
    }

    void OnAckLostPoint(Response res)
    {
        DebugLog.Log("Receive Lost Point ");
    }

    #region Button

    void OnClickStart()
    {
        //判断昵称敏感字检测
        String str = m_objName.text;
        // Existing <br> tags become '*' and newlines become <br>. The later '<' and '>'
        // replacements then turn any newline into '*', so either rejects the name.
        str = str.Replace("<br>", "*");
        str = str.Replace("<br/>", "*");
        str = str.Replace("\n", "<br>");
        // The text is lower-cased before the ChatRex patterns run; reg_en8 and reg_en9 also ignore
        // case.
        str = str.ToLower();
        
        // Each match of a ChatRex pattern is replaced with "*".
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en1, "*");
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en2, "*");
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en3, "*");
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en4, "*");
        str = System.Text.RegularExpressions.Regex.Replace(str,ChatRex.reg_en5, "*");
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en6, "*");
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en7, "*");
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en8, "*", RegexOptions.IgnoreCase);
        str = System.Text.RegularExpressions.Regex.Replace(str, ChatRex.reg_en9, "*", RegexOptions.IgnoreCase);

        // Each listed character becomes "*", so any of them rejects the name. For example, "ab.c"
        // becomes "ab*c".
        str = str.Replace("…", "*");
        str = str.Replace("%", "*");
        str = str.Replace("￥", "*");
        str = str.Replace("#", "*");
        str = str.Replace("@", "*");
        str = str.Replace("（", "*");
        str = str.Replace("）", "*");
        str = str.Replace("—", "*");
        str = str.Replace("+", "*");
        str = str.Replace("=", "*");
        str = str.Replace("-", "*");
        str = str.Replace("^", "*");
        str = str.Replace(".", "*");
        str = str.Replace(",", "*");
        str = str.Replace("。", "*");
        str = str.Replace("，", "*");
        str = str.Replace("；", "*");
        str = str.Replace("‘", "*");
        str = str.Replace("：", "*");
        str = str.Replace("“", "*");
        str = str.Replace("”", "*");
        str = str.Replace("、", "*");
        str = str.Replace("{", "*");
        str = str.Replace("}", "*");
        str = str.Replace("<", "*");
        str = str.Replace(">", "*");
        str = str.Replace("?", "*");
        str = str.Replace("!", "*");
        str = str.Replace("！", "*");
        str = str.Replace("|", "*");
        str = str.Replace("'", "*");
        str = str.Replace("/", "*");
        str = str.Replace("$", "*");
        str = str.Replace("€", "*");
        str = str.Replace("W", "*");        
        str = str.Replace("÷", "*");        
        str = str.Replace("×", "*");        
        str = str.Replace("®", "*");        
        str = str.Replace("©", "*");        
        str = str.Replace("√", "*");        
        str = str.Replace("℅", "*");        
        str = str.Replace("¶", "*");        
        str = str.Replace("∆", "*");        
        str = str.Replace("™", "*");        
        str = str.Replace("¿", "*");
        bool hasBackslash = false;

        // Backslashes are detected separately by scanning each character.
        char[] chars = str.ToCharArray();
        for (int index = 0; index < chars.Length; index++)
        {
            if (chars[index] == '\\')
            {
                hasBackslash = true;
            }
        }

        // Any "*" rejects the name, including one the player typed, so "a*b" fails too. Rejection
        // only shows the message and keeps the typed name.
        if (str.Contains("*") || hasBackslash)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (layer) => {
                Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                messageBox.Init("敏感字", "dialog_sclose");

            });
        }
        else {
            JsonData data = JsonMapper.ToObject(PlayerPrefs.GetString("PassPort"));

            WWWForm post = new WWWForm();
            // The original text is posted, not the filtered copy.
            post.AddField("NickName", m_objName.text);
            // An empty code field falls back to "sg1234", so InviteCode is always sent.
            if (m_objCode.text != string.Empty)
            {
                post.AddField("InviteCode", m_objCode.text);
            }
            else
            {

                UnityEngine.Debug.LogError("dont have ......code");
                post.AddField("InviteCode", "sg1234");
            }
            // Sex is sent as 0 for man and 1 for woman, as set by OnClickMan and OnClickWoman.
            post.AddField("Sex", m_n32Sex.ToString());
            HttpClient.Instance.Request("user.php?do=EditNickName", post, OnAckEnterGame);
            UISystem.Instance.ShowLoading(gameObject);
        }

      
    }

    void OnAckEnterGame(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        // On failure the name is cleared, the code is reset to "sg1234", and nothing is saved.
        if (!res.Success) {
            m_objName.text = string.Empty;
            m_objCode.text = "sg1234";
            return;
        }
        MixpanelControlInterface.Instance.SendUserCreatData();
        // "loginedGame" is the key that LoginRegisterUI checks before it logs in automatically on
        // later launches.
        PlayerPrefs.SetString("loginedGame", "true");
        PlayerPrefs.Save();

        WWWForm post = new WWWForm();
        post.AddField("LostPoint", "2");
        // Lost point 2 is reported without a reply handler.
        HttpClient.Instance.Request("user.php?do=EditLostPoint", post, null);

        MixpanelControlInterface.Instance.SendEvent("109_Button_CreateCharacter");
        FlurryControlInterface.flurryTrackEvent("109_Button_CreateCharacter");

        MATPlugins.MATtrackAction("Register");
        muhe_adv_lib.AdvertServiceWrapper.reportEvent("Register", string.Empty);

        Adjust.trackEvent("Register");
        UISystem.Instance.CreateLayer("Update/UpdateUI");
    }


    /// <summary>
    /// With "EN", each switch of sex draws a new random name from that sex's table.
    /// </summary>
    void OnClickWoman()
    {
        m_n32Sex = 1;
        maleLab.SetActive(false);
        femaleLab.SetActive(true);
         m_objIconSex.spriteName = "nichengnv";
        
        if (GameClient.Instance.m_strLanguage == "EN")
        {
            OnClickRandom();
        }
    }

    /// <summary>
    /// Needs the last-name table and the table for the current sex to be loaded, each with a
    /// non-empty "name" array.
    /// </summary>
    void OnClickRandom()
    {
        // The integer Random.Range excludes its upper bound, so a Count of 5 picks an index from 0
        // to 4. The two parts are joined with no separator.
        String lastName = m_objLastNameTable["name"][UnityEngine.Random.Range(0, m_objLastNameTable["name"].Count)].ToString();
        String givenName;
        if (m_n32Sex == 0)
        {
            givenName = m_objManNameTable["name"][UnityEngine.Random.Range(0, m_objManNameTable["name"].Count)].ToString();
        }
        else
        {
            givenName = m_objWomanNameTable["name"][UnityEngine.Random.Range(0, m_objWomanNameTable["name"].Count)].ToString();
        }

        m_objName.text = lastName + givenName;
    }

    void OnClickMan()
    {
        m_n32Sex = 0;
        maleLab.SetActive(true);
        femaleLab.SetActive(false);
        m_objIconSex.spriteName = "nichengnan";
        if (GameClient.Instance.m_strLanguage == "EN")
        {
            OnClickRandom();
        }
    }
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);

    }
    #endregion
}
