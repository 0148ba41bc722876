/*
 * Single-button message box whose info and hint labels are set by string ID. The info label can
 * later be formatted with parameters or given raw text, and any click closes the box and reports
 * 1.
 */
using UnityEngine;

public class
Alpha_MsgBox : MessageBox
{
    public GameObject hints;
    public GameObject info;  
    public void Init(string strInfo_id, string strHints_id)
    {
        StringIDLabel label = info.GetComponent<StringIDLabel>();
        
        label.stringID = strInfo_id;

        label = hints.GetComponent<StringIDLabel>();

        label.stringID = strHints_id;    
    }

    public void setFormatInfo(string[] format)
    {
        StringIDLabel label = info.GetComponent<StringIDLabel>();
        // The same parameter array goes to the language system before the label is formatted.
        Singleton<LanguageSystem>.Instance.ReSetTest(format);
        label.Format(format);
    }
    public void setInfoText(string text)
    {
        StringIDLabel label = info.GetComponent<StringIDLabel>();

        label.text = text;
    }
    void OnClick()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
            m_pfunCallback(1);
    }
}
