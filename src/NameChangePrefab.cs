/*
 * Checks a new nickname entered by the user and submits it. OnClickConfirm first builds a filtered
 * copy of the text, replacing pattern matches and a list of symbols with '*'. Any '*' in that
 * copy, or any backslash, rejects the name. Otherwise a confirm box sends the unfiltered text, and
 * OnChangename refreshes the user info and reconnects chat when the change succeeds.
 */
using UnityEngine;
using JALVEDOR.Protocol.HTTP;
using System.Text.RegularExpressions;

public class NameChangePrefab : MonoBehaviour
{
    GameObject m_objMenuSetInterface = null;

    public UILabel oldName;
    public UILabel newname;
    public UIInput newNameInput;
    public float m_fKeyboardHeight = 20;
    string keyboardText = string.Empty;
    bool ifShowKeyboard = true;

    public void Init(GameObject obj)
    {
        oldName.text = UserData.Instance.Info.NickName;
        m_objMenuSetInterface = obj;
        // The English client allows 12 characters, and every other language setting allows 28.
        if (GameClient.Instance.m_strLanguage == "EN")
        {
            newNameInput.maxChars = 12;
        }
        else
        {
            newNameInput.maxChars = 28;
        }
    }
    void Update()
    {
        
    }
    void OnClickCancel()
    {
        Destroy(gameObject);
    }
    void OnClickConfirm()
    {
        if (newname.text != string.Empty)
        {
            string strChatString = newname.text;
            strChatString = strChatString.Replace("<br>", "*");
            strChatString = strChatString.Replace("<br/>", "*");
            // Newlines become "<br>", and the later '<' replacement turns that into '*', so a name
            // with a line break is always rejected.
            strChatString = strChatString.Replace("\n", "<br>");

            //亚洲区 敏感字过滤
            strChatString = strChatString.ToLower();
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en1, "*");
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en2, "*");
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en3, "*");
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en4, "*");
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en5, "*");
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en6, "*");
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en7, "*");
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en8, "*",RegexOptions.IgnoreCase);
            strChatString = Regex.Replace(strChatString, ChatRex.reg_en9, "*", RegexOptions.IgnoreCase);
            // Every symbol below is mapped to '*'. For example, "Bob.99" becomes "bob*99" and is
            // rejected. A '*' typed by the user is rejected in the same way.
            strChatString = strChatString.Replace("…", "*");
            strChatString = strChatString.Replace("%", "*");
            strChatString = strChatString.Replace("￥", "*");
            strChatString = strChatString.Replace("#", "*");
            strChatString = strChatString.Replace("@", "*");
            strChatString = strChatString.Replace("（", "*");
            strChatString = strChatString.Replace("）", "*");
            strChatString = strChatString.Replace("—", "*");
            strChatString = strChatString.Replace("+", "*");
            strChatString = strChatString.Replace("=", "*");
            strChatString = strChatString.Replace("-", "*");
            strChatString = strChatString.Replace("^", "*");
            strChatString = strChatString.Replace(".", "*");
            strChatString = strChatString.Replace(",", "*");
            strChatString = strChatString.Replace("。", "*");
            strChatString = strChatString.Replace("，", "*");
            strChatString = strChatString.Replace("；", "*");
            strChatString = strChatString.Replace("‘", "*");
            strChatString = strChatString.Replace("：", "*");
            strChatString = strChatString.Replace("“", "*");
            strChatString = strChatString.Replace("”", "*");
            strChatString = strChatString.Replace("、", "*");
            strChatString = strChatString.Replace("{", "*");
            strChatString = strChatString.Replace("}", "*");
            strChatString = strChatString.Replace("<", "*");
            strChatString = strChatString.Replace(">", "*");
            strChatString = strChatString.Replace("?", "*");
            strChatString = strChatString.Replace("!", "*");
            strChatString = strChatString.Replace("！", "*");
            strChatString = strChatString.Replace("|", "*");
            strChatString = strChatString.Replace("/", "*");
            strChatString = strChatString.Replace("$", "*");
            strChatString = strChatString.Replace("€", "*");
            strChatString = strChatString.Replace("W", "*");
            strChatString = strChatString.Replace("÷", "*");
            strChatString = strChatString.Replace("×", "*");
            strChatString = strChatString.Replace("®", "*");
            strChatString = strChatString.Replace("©", "*");
            strChatString = strChatString.Replace("√", "*");
            strChatString = strChatString.Replace("℅", "*");
            strChatString = strChatString.Replace("¶", "*");
            strChatString = strChatString.Replace("∆", "*");
            strChatString = strChatString.Replace("™", "*");
            strChatString = strChatString.Replace("¿", "*");
            bool isBackslash = false;
            char[] chars = strChatString.ToCharArray();
            for (int j = 0; j < chars.Length; j++)
            {
                if (chars[j] == '\\')
                    isBackslash = true;
            }
            // The filtered copy is used only for this test, and the text sent to the server is the
            // original label text.
            if (strChatString.Contains("*") || isBackslash)
            {
                UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
                {
                    Alpha_MsgBox msg = layer.GetComponent<Alpha_MsgBox>();
                    msg.Init("敏感字", "dialog_sclose");
                });
                return;
            }

            UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", delegate(GameObject layer)
            {
                Agree_Cancel_MsgBox msg = layer.GetComponent<Agree_Cancel_MsgBox>();
                msg.Init("settingsInfo");
                msg.SetCallback(delegate(int ret)
                {
                    // Only a result of 1 from the confirm box sends the request. Any other result
                    // leaves the panel open.
                    if (ret == 1)
                    {
                        WWWForm form = new WWWForm();
                        form.AddField("NickName", newname.text);
                        HttpClient.Instance.Request("user.php?do=ChangeNick", form, OnChangename);

                        UISystem.Instance.Backward(gameObject);
                    }
                });
            });
        }
        else {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
            {
                Alpha_MsgBox msg = layer.GetComponent<Alpha_MsgBox>();
                msg.Init("newNameInfo", "dialog_sclose");
            });
        }
    }

    void OnChangename(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        // On failure the panel stays open so the user can try again.
        if (res.NetError == true || res.Success == false)
        {
            DebugLog.Log("agree friend apply failure");
            UISystem.ShowAlphaMsgBox("http_io");
            return;
        }
        // On success the user info is reloaded, and the chat connection is closed and reopened.
        UserData.Instance.RequestUserInfo();
        ChatCenter.Instance.Disconnect();
        ChatCenter.Instance.ConnectChat();
        Destroy(gameObject);
    }
}
