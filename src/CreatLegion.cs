/*
 * Runs the screen where a player names a new legion, describes it and picks one of four countries.
 * Each time the screen is enabled it fetches a setting whose value blocks one country button. The
 * name then goes through a local character screen before a confirm dialog is shown. Only after the
 * player agrees is the create request sent. A successful reply charges the gem cost to the cached
 * cash and hands control to the legion tab.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;
public class CreatLegion : MonoBehaviour
{
    /// <summary>
    /// Label whose text is checked for disallowed characters and then sent as the legion name.
    /// </summary>
    public GameObject m_objLegionNameTxt;
    /// <summary>
    /// Label whose text is sent unchanged as the legion description.
    /// </summary>
    public GameObject m_objLegionMesTxt;
    private GameObject m_objShenLinBtn;
    /// <summary>
    /// Country code sent as "Force": 1 to 4 once a country button is accepted. It stays 0 if none
    /// was chosen.
    /// </summary>
    int typeCountry;

    //选中的标志
    public GameObject bingyuanfarme;
    public GameObject senlinfarme;
    public GameObject huoshanfarme;
    public GameObject zhaozefarme;

    /// <summary>
    /// Value parsed from the GetSetting reply. A country button whose code equals it refuses the
    /// selection.
    /// </summary>
    int cantjoin = 0;

    public UILabel namelab;

    private GameObject m_objTabs;

    string keyboardText = string.Empty;
    bool ifShowKeyboard = true;
    public UIInput m_pobjInput;

    #region new为可隐藏

    /// <summary>
    /// Input watched every frame by Update. While it has focus the panel is raised and the left
    /// anchor is hidden.
    /// </summary>
    public UIInput m_pobjInput2;
    /// <summary>
    /// Found by name in Start, so Update needs an active object called "LeftAnchormain" in the
    /// scene.
    /// </summary>
    public GameObject tabach;
    public UIAnchor[] anchors;

    void Start()
    {
        tabach = GameObject.Find("LeftAnchormain");
        // For the ZH_CN language only, the first input is capped at 6 characters. Other languages
        // keep the inspector value.
        if (Singleton<LanguageSystem>.Instance.CurrentLanguage == "ZH_CN")
        {
            m_pobjInput.maxChars = 6;
        }
    }

    /// <summary>
    /// Stores the object that ShowLoading and OnLoadOK are given while the create request is
    /// pending.
    /// </summary>
    public void Init(GameObject obj)
    {
        m_objTabs = obj;
    }

    /// <summary>
    /// Runs every frame: the y position is set to 200 while the input has focus and back to 0
    /// otherwise, and the anchor is toggled to match.
    /// </summary>
    void Update()
    {
        Vector3 position = transform.localPosition;
        Debug.Log(m_pobjInput2.selected);
        if (m_pobjInput2.selected)
        {
            tabach.SetActive(false);
            position.y = 200;
        }
        else
        {
            tabach.SetActive(true);
            position.y = 0;
        }
        transform.localPosition = position;
    }
    #endregion

    /// <summary>
    /// Sent again on every enable, so the blocked country is refreshed each time the panel reopens.
    /// On a failed reply cantjoin keeps its last value, which is 0 on first use.
    /// </summary>
    void OnEnable()
    {
        HttpClient.Instance.Request("legion.php?do=GetSetting", null,
            delegate(Response res)
            {
                if (res.NetError || res.Success == false)
                {
                    return;
                }
                // int.Parse throws if the field holds anything but an integer.
                cantjoin = int.Parse(res.Data["shuftForce"].ToString());
            }
        );
    }



    /// <summary>
    /// Name check: the label text is reduced to a working copy in which each disallowed pattern or
    /// symbol becomes "*". Any "*" or backslash in that copy stops the flow with the sensitive-word
    /// box. The copy is used only for this test; CreatLegionFun reads the label again. A name the
    /// player typed with "*" in it is rejected as well.
    /// </summary>
    void onCreatLegionFun()
    {
        #region process text
        UILabel lab = m_objLegionNameTxt.GetComponent<UILabel>();
        string strtext = lab.text;
        // Existing break tags are removed first. Newlines are then turned into "<br>", and the
        // later "<" and ">" replacements turn those into "*", so a name with a line break is
        // rejected.
        strtext = strtext.Replace("<br>", string.Empty);//去除回车换行
        strtext = strtext.Replace("<br/>", string.Empty);
        strtext = strtext.Replace("\n", "<br>");
        // Lower-casing happens before the pattern and symbol passes, so they see lower-case text
        // only.
        strtext = strtext.ToLower();


        strtext = Regex.Replace(strtext, ChatRex.reg_en1, "*");
        strtext = Regex.Replace(strtext, ChatRex.reg_en2, "*");
        strtext = Regex.Replace(strtext, ChatRex.reg_en3, "*");
        strtext = Regex.Replace(strtext, ChatRex.reg_en4, "*");
        strtext = Regex.Replace(strtext, ChatRex.reg_en5, "*");
        strtext = Regex.Replace(strtext, ChatRex.reg_en6, "*");
        strtext = Regex.Replace(strtext, ChatRex.reg_en7, "*");
        strtext = Regex.Replace(strtext, ChatRex.reg_en8, "*", RegexOptions.IgnoreCase);
        strtext = Regex.Replace(strtext, ChatRex.reg_en9, "*", RegexOptions.IgnoreCase);
        //下面是手机输入法里的符号
        strtext = strtext.Replace("…", "*");
        strtext = strtext.Replace("%", "*");
        strtext = strtext.Replace("￥", "*");
        strtext = strtext.Replace("#", "*");
        strtext = strtext.Replace("@", "*");
        strtext = strtext.Replace("（", "*");
        strtext = strtext.Replace("）", "*");
        strtext = strtext.Replace("—", "*");
        strtext = strtext.Replace("+", "*");
        strtext = strtext.Replace("=", "*");
        strtext = strtext.Replace("-", "*");
        strtext = strtext.Replace("^", "*");
        strtext = strtext.Replace(".", "*");
        strtext = strtext.Replace(",", "*");
        strtext = strtext.Replace("。", "*");
        strtext = strtext.Replace("，", "*");
        strtext = strtext.Replace("；", "*");
        strtext = strtext.Replace("‘", "*");
        strtext = strtext.Replace("：", "*");
        strtext = strtext.Replace("“", "*");
        strtext = strtext.Replace("”", "*");
        strtext = strtext.Replace("、", "*");
        strtext = strtext.Replace("{", "*");
        strtext = strtext.Replace("}", "*");
        strtext = strtext.Replace("<", "*");
        strtext = strtext.Replace(">", "*");
        strtext = strtext.Replace("?", "*");
        strtext = strtext.Replace("!", "*");
        strtext = strtext.Replace("！", "*");
        strtext = strtext.Replace("|", "*");
        strtext = strtext.Replace("''", "*");
        strtext = strtext.Replace("'/'", "*");
        strtext = strtext.Replace("$", "*");
        strtext = strtext.Replace("€", "*");
        strtext = strtext.Replace("W", "*");
        strtext = strtext.Replace("÷", "*");
        strtext = strtext.Replace("×", "*");
        strtext = strtext.Replace("®", "*");
        strtext = strtext.Replace("©", "*");
        strtext = strtext.Replace("√", "*");
        strtext = strtext.Replace("℅", "*");
        strtext = strtext.Replace("¶", "*");
        strtext = strtext.Replace("∆", "*");
        strtext = strtext.Replace("™", "*");
        strtext = strtext.Replace("¿", "*");
        strtext = strtext.Replace("£", "*");
        strtext = strtext.Replace("¢", "*");

        // A backslash is checked with its own loop rather than replaced, so it rejects the name
        // without adding a "*".
        bool hasBackslash = false;
        char[] chars = strtext.ToCharArray();
        for (int n = 0; n < chars.Length; n++)
        {
            int charCode = chars[n];
            Debug.Log(charCode.ToString());
            if (chars[n] == '\\')
            {
                hasBackslash = true;
            }
        }

        if (strtext.Contains("*") || hasBackslash == true)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                    delegate(GameObject layer)
                    {
                        Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                        messageBox.Init("敏感字", "dialog_sclose");
                    }
            );
            return;
        }
        #endregion
        // Passing the check only opens the confirm dialog. Its callback, CreatLegionFun, sends the
        // request.
        UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox",
          delegate(GameObject layer)
          {
              Agree_Cancel_MsgBox messageBox = layer.GetComponent<Agree_Cancel_MsgBox>();
              messageBox.Init("createLegionConfirm");
              messageBox.SetCallback(CreatLegionFun);
          }
        );
    }

    /// <summary>
    /// Confirm-dialog callback: ret 1 means agree, and any other value does nothing. The form
    /// carries the current country code and the raw label texts.
    /// </summary>
    void CreatLegionFun(int ret)
    {
        if (ret == 1)
        {
            UILabel label_name = m_objLegionNameTxt.GetComponent<UILabel>();
            UILabel label_message = m_objLegionMesTxt.GetComponent<UILabel>();

            WWWForm form = new WWWForm();
            form.AddField("Force", typeCountry);
            form.AddField("Name", label_name.text);
            form.AddField("Desc", label_message.text);

            HttpClient.Instance.Request("legion.php?do=Create", form, OnAckCreate);
            // The loading overlay on m_objTabs is cleared in OnAckCreate whatever the outcome.
            UISystem.Instance.ShowLoading(m_objTabs);
        }
    }


    /// <summary>
    /// Driven by the button object's name. Each accepted case stores the country code and shows
    /// only that country's frame. A press on the button whose code equals cantjoin shows the "too
    /// many people" box and leaves the earlier choice as it was. For example, with cantjoin 4 a
    /// volcano press changes nothing, and a forest press sets typeCountry to 2.
    /// </summary>
    void onChooseCountryFun(GameObject obj)
    {
        print(cantjoin);
        switch (obj.name)
        {
            case "huoshanBtn": //火山国
                if (cantjoin != 4)
                {
                    typeCountry = 4;
                    huoshanfarme.SetActive(true);
                    bingyuanfarme.SetActive(false);
                    zhaozefarme.SetActive(false);
                    senlinfarme.SetActive(false);
                }
                else
                {
                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                        delegate(GameObject layer)
                        {
                            Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                            messageBox.Init("ThisCountryPeopleTooMuch", "dialog_sclose");
                        }
                    );
                }
                break;
            case "shenlinBtn": //神林国
                if (cantjoin != 2)
                {
                    typeCountry = 2;
                    huoshanfarme.SetActive(false);
                    bingyuanfarme.SetActive(false);
                    zhaozefarme.SetActive(false);
                    senlinfarme.SetActive(true);
                }
                else
                {
                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                        delegate(GameObject layer)
                        {
                            Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                            messageBox.Init("ThisCountryPeopleTooMuch", "dialog_sclose");
                        }
                    );
                }
                break;
            case "bingyuanBtn": //冰源国
                if (cantjoin != 1)
                {
                    typeCountry = 1;
                    huoshanfarme.SetActive(false);
                    bingyuanfarme.SetActive(true);
                    zhaozefarme.SetActive(false);
                    senlinfarme.SetActive(false);
                }
                else
                {
                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                        delegate(GameObject layer)
                        {
                            Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                            messageBox.Init("ThisCountryPeopleTooMuch", "dialog_sclose");
                        }
                    );
                }
                break;
            case "zhaozeBtn": //沼泽国
                if (cantjoin != 3)
                {
                    typeCountry = 3;
                    huoshanfarme.SetActive(false);
                    bingyuanfarme.SetActive(false);
                    zhaozefarme.SetActive(true);
                    senlinfarme.SetActive(false);
                }
                else
                {
                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                        delegate(GameObject layer)
                        {
                            Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                            messageBox.Init("ThisCountryPeopleTooMuch", "dialog_sclose");
                        }
                    );
                }
                break;
        }
    }

    #region 回调网络请求
    /// <summary>
    /// The loading overlay is cleared first, so it goes away even when the request failed.
    /// </summary>
    void OnAckCreate(Response res)
    {
        UISystem.Instance.OnLoadOK(m_objTabs);
        if (res.NetError || res.Success == false)
        {
            return;
        }
        // Cash is lowered locally by the gem cost instead of being reloaded. The legion tab is
        // then looked up by the name "LegionTab" to switch views.
        UserData.Instance.Info.Cash -= Singleton<LegionSetting>.Instance.Gem_Limit();
        LegionTabControl legionTab = UnityEngine.GameObject.Find("LegionTab").GetComponent<LegionTabControl>();
        legionTab.CreateLegionSucess();
    }
    #endregion

    void OnClickBack()
    {
        // Steps back using this object's parent as the layer.
        UISystem.Instance.Backward(transform.parent.gameObject);
    }
}
