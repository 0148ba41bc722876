/*
 * Shows one update-record row: it holds the title and body taken from a JSON entry and, when
 * clicked, passes both to the owning UpdateRecordInterface.
 */
using UnityEngine;
using LitJson;

public class Record : MonoBehaviour {

    public UILabel m_objRecordName = null;

    string m_strContent = null;

    GameObject m_objInterface = null;

	public void Init(JsonData data, GameObject objInterface)
    {
        m_objInterface = objInterface;
        m_objRecordName.text = data["Title"].ToString();
        m_strContent = data["Content"].ToString();

       
    }
    void OnClickRecord()
    {
        // Rows that have not been initialised ignore clicks.
        if (m_objInterface == null)
        {
            return;
        }
         m_objInterface.GetComponent<UpdateRecordInterface>().ShowContent(m_strContent, m_objRecordName.text);
    }
}
