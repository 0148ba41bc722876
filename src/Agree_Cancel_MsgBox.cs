/*
 * Confirmation box whose behaviour depends on which Init is called. It can show text by string ID,
 * or show paged text loaded from a resource, split on a color code and stepped through with
 * ClickDown and ClickUp. It can also show a random number that the user must type back. Cancel
 * closes the box and reports 0; an accepted confirm closes it and reports 1.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class Agree_Cancel_MsgBox : MessageBox
{
    public GameObject info;
    public StringIDLabel m_pobjLabel;
    public UIInput m_pobjLabelInput;
    public UILabel buttonlab;
    public StringIDLabel buttontitle;
    /// <summary>
    /// Number the user must retype; 0 means no check is pending.
    /// </summary>
    private int num = 0;
    private int pagecount = 0;
    private string[] textgroup;
    public UIPanel _panel;
    public void Init(string strInfo_id)
    {
        m_pobjLabel = info.GetComponent<StringIDLabel>();
        m_pobjLabel.stringID = strInfo_id;
    }

    public void InitIosPrivte()
    {
        buttontitle.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("IOSPrivateTitle");
        buttonlab.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("IOSPrivatebutton");
       
        string destr = "";
        TextAsset file = (TextAsset)Resources.Load(destr);
        Regex reg = new Regex("ffff00");

        string allht = file.text;
        // Splitting removes each "ffff00", so Resettext puts "[ffff00" back before every page
        // except the first.
        textgroup = reg.Split(allht);
        Resettext(pagecount);  
    }
		
    public void Format(string[] paramList)
    {
        m_pobjLabel.Format(paramList);
    }
    /// <summary>
    /// Every page except the last loses its final two characters, which are the text just before
    /// the next split point; the last page keeps its end.
    /// </summary>
    void Resettext(int page)
    {
        if (page == 0)
        {
            info.GetComponent<StringIDLabel>().text = textgroup[page].Substring(0, textgroup[page].Length - 2);
        }
        else if(page == textgroup.Length-1)
        {
            info.GetComponent<StringIDLabel>().text = "[ffff00" + textgroup[page];
        }
        else
        {
            info.GetComponent<StringIDLabel>().text = "[ffff00" + textgroup[page].Substring(0, textgroup[page].Length-2);
        }
       
        // Returns the scroll panel to its origin and a fixed clip area, so each page starts from
        // the same view.
        _panel.transform.localPosition = new Vector3(0, 0, 0);
        _panel.clipRange = new Vector4(-15.2f, 0, 790.19f, 304.9f);
    }
    public void ClickDown()
    {
        if (pagecount + 1 < textgroup.Length)
        {
            pagecount = pagecount + 1;
            Resettext(pagecount);
        }

    }
    public void ClickUp()
    {
        if (pagecount - 1 >= 0)
        {
            pagecount = pagecount - 1;
            Resettext(pagecount);
        }
    }
    public void Init()
    {
        m_pobjLabelInput.text = "";

        string str = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("InputInfoNum");
        // Unity's integer Random.Range excludes the upper bound, giving 1000 to 9998, so num is
        // never 0 here and the check in OnSureButton applies.
        num = UnityEngine.Random.Range(1000, 9999);
        m_pobjLabel = info.GetComponent<StringIDLabel>();
        m_pobjLabel.text = str + num.ToString();
    }

    void OnCancelButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
            m_pfunCallback(0);
    }

    void OnSureButton()
    {
        int inputNum;
        // If the input does not parse or differs from num, the code clears num, closes this box
        // and opens an error box instead, without calling the callback. When num is 0, any input
        // passes.
        if (num != 0 && (!int.TryParse(m_pobjLabelInput.text, out inputNum) || inputNum != num))
        {
            num = 0;
            UISystem.Instance.DestroyMessageBox(gameObject);
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",delegate(GameObject layer) {

                Alpha_MsgBox msgbox = layer.GetComponent<Alpha_MsgBox>();

                msgbox.Init("InputError", "dialog_sclose");

            });
            return;
        }
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
            m_pfunCallback(1);
    }
}
