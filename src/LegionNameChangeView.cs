/*
 * Renames the player's legion. Init shows the current name from cached legion data and sets an
 * input length limit by language. OnClickConfirm screens the typed name, asks for confirmation and
 * posts it. Once the server accepts it, OnChangename announces the new name through a UISystem
 * broadcast. NameInfo carries the submitted name from the confirm callback to OnChangename.
 */
using UnityEngine;
using ClientCommon;
public class LegionNameChangeView : MonoBehaviour {

	private GameObject m_objMyLegionInterface;

	public UILabel oldName;
	/// <summary>
	/// This class only gives newNameInput a character limit; the name itself is read from this
	/// label.
	/// </summary>
	public UILabel  newname;
    public UIInput newNameInput;
	private string NameInfo;
	public float m_fKeyboardHeight = 20f;
    private string keyboardText = string.Empty;
    private bool ifShowKeyboard = true;
	// Use this for initialization
	
	public void Init(GameObject obj)
    {
		// Reset on each Init, and set again only when a confirmed request is sent.
		NameInfo = string.Empty;
		// Reads the cached MyLegion entry, so that entry must already exist.
		oldName.text =UserData.Instance.Legions.m_pobjData["MyLegion"]["Name"].ToString();
		m_objMyLegionInterface = obj;
        // Length limit by language: 12 characters for EN, 6 for ZH_CN and 28 for any other.
        if (GameClient.Instance.m_strLanguage == "EN")
        {
            newNameInput.maxChars = 12;
        }
        else if (GameClient.Instance.m_strLanguage == "ZH_CN")
        {
            newNameInput.maxChars = 6;
        }
        else
        {
            newNameInput.maxChars = 28;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnClickCancel()
	{
		Destroy(gameObject);	
	}
	
	private void OnClickConfirm()
	{
		// Empty input falls through to the newNameInfo prompt. Otherwise chatstr is a scratch copy
		// used only for screening, and the request sends the unchanged newname.text.
		if(newname.text != string.Empty)
		{
            string chatstr = newname.text;
            // Existing <br> tags become "*" first. Each newline then becomes "<br>", which the
            // later "<" and ">" replacements turn into "*", so any tag or newline rejects the name.
            chatstr = chatstr.Replace("<br>", "*");
            chatstr = chatstr.Replace("<br/>", "*");

            chatstr = chatstr.Replace("\n", "<br>");
            // Lowercasing comes first, so the ChatRex patterns and the replacements below see
            // lowercase letters.
            chatstr = chatstr.ToLower();
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en1, "*");
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en2, "*");
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en3, "*");
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en4, "*");
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en5, "*");
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en6, "*");
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en7, "*");
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en8, "*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            chatstr = System.Text.RegularExpressions.Regex.Replace(chatstr, ChatRex.reg_en9, "*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // Each listed symbol becomes "*": for example, "a+b" turns into "a*b" and is rejected
            // below.
            chatstr = chatstr.Replace("…", "*");
            chatstr = chatstr.Replace("%", "*");
            chatstr = chatstr.Replace("￥", "*");
            chatstr = chatstr.Replace("#", "*");
            chatstr = chatstr.Replace("@", "*");
            chatstr = chatstr.Replace("（", "*");
            chatstr = chatstr.Replace("）", "*");
            chatstr = chatstr.Replace("—", "*");
            chatstr = chatstr.Replace("+", "*");
            chatstr = chatstr.Replace("=", "*");
            chatstr = chatstr.Replace("-", "*");
            chatstr = chatstr.Replace("^", "*");
            chatstr = chatstr.Replace(".", "*");
            chatstr = chatstr.Replace(",", "*");
            chatstr = chatstr.Replace("。", "*");
            chatstr = chatstr.Replace("，", "*");
            chatstr = chatstr.Replace("；", "*");
            chatstr = chatstr.Replace("‘", "*");
            chatstr = chatstr.Replace("：", "*");
            chatstr = chatstr.Replace("“", "*");
            chatstr = chatstr.Replace("”", "*");
            chatstr = chatstr.Replace("、", "*");
            chatstr = chatstr.Replace("{", "*");
            chatstr = chatstr.Replace("}", "*");
            chatstr = chatstr.Replace("<", "*");
            chatstr = chatstr.Replace(">", "*");
            chatstr = chatstr.Replace("?", "*");
            chatstr = chatstr.Replace("!", "*");
            chatstr = chatstr.Replace("！", "*");
            chatstr = chatstr.Replace("|", "*");
            chatstr = chatstr.Replace("/", "*");
            chatstr = chatstr.Replace("$", "*");
            chatstr = chatstr.Replace("€", "*");
            chatstr = chatstr.Replace("W", "*");
            chatstr = chatstr.Replace("÷", "*");
            chatstr = chatstr.Replace("×", "*");
            chatstr = chatstr.Replace("®", "*");
            chatstr = chatstr.Replace("©", "*");
            chatstr = chatstr.Replace("√", "*");
            chatstr = chatstr.Replace("℅", "*");
            chatstr = chatstr.Replace("¶", "*");
            chatstr = chatstr.Replace("∆", "*");
            chatstr = chatstr.Replace("™", "*");
            chatstr = chatstr.Replace("¿", "*");
            // A separate scan looks for backslashes, and finding one rejects the name the same
            // way.
            var hasBackslash = false;
            var chars = chatstr.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '\\')
                    hasBackslash = true;
            }

            // A "*" typed by the player also rejects the name, since any "*" here counts as a
            // replaced character.
            if (chatstr.Contains("*") || hasBackslash)
            {
                UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
                {
                    Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                    messageBox.Init("敏感字", "dialog_sclose");
                });
            }
            else
            {
                UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", delegate(GameObject layer)
                {
                    Agree_Cancel_MsgBox messageBox = layer.GetComponent<Agree_Cancel_MsgBox>();
                    messageBox.Init("LegionNameSettingsInfo");
                    messageBox.SetCallback(delegate (int ret)
                    {
                        // Only ret == 1 sends the request; any other value does nothing here.
                        if (ret == 1)
                        {
                            WWWForm form = new WWWForm();
                            form.AddField("Name", newname.text);
                            // Stored so OnChangename can broadcast the submitted name when the
                            // reply arrives.
                            NameInfo = newname.text;
                            
							HttpClient.Instance.Request(Url.LEGION_CHANGENAME, form, OnChangename);

                            // Backward is called right after the request is issued, without
                            // waiting for the reply.
                            UISystem.Instance.Backward(gameObject);
                        }
                    });
                });
            }
		}
		else
		
			UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
			{
				Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
				messageBox.Init("newNameInfo", "dialog_sclose");
			});
	}

	void OnChangename(Response res)
	{
		UISystem.Instance.OnLoadOK(gameObject);
		// On failure the http_io message is shown and the view is not destroyed.
		if (res.NetError || !res.Success)
		{
			DebugLog.Log("agree friend apply failure");
			UISystem.ShowAlphaMsgBox("http_io");
			return;
		}
        // Listeners receive the submitted name, and user info is requested again before the view
        // is destroyed.
        UISystem.Instance.BroadcastMessage("ChangeLegionNameOver",NameInfo);
        UserData.Instance.RequestUserInfo();//reget userinfo
		Destroy(gameObject);
	}

}
