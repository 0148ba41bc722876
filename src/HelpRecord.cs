/*
 * A help list row: Init takes a two-element JSON array, shows element 0 as the title and keeps
 * element 1; a click passes both to Menu_HelpInterface.ShowContent.
 */
using UnityEngine;

public class HelpRecord : MonoBehaviour
{
    public UILabel m_objRecordName;
    private string m_strContent;
    private GameObject m_objInterface;

    public void Init(LitJson.JsonData data, GameObject objInterface)
    {
        m_objInterface = objInterface;
        m_objRecordName.text = data[0].ToString();
        m_strContent = data[1].ToString();
    }

    void OnClickRecord()
    {
        if (m_objInterface == null)
            return;

        m_objInterface.GetComponent<Menu_HelpInterface>().ShowContent(m_strContent, m_objRecordName.text);
    }

}
