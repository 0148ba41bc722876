/*
 * Lists update records fetched from the server and switches between the list and a detail view.
 * OnLoad sends the request, the response builds one Record row per entry, and clicking a row calls
 * ShowContent. While the detail view is shown, Update sizes the label and its collider each frame,
 * and OnClickBack returns to the list before it leaves the screen.
 */
using UnityEngine;
using JALVEDOR.Protocol.HTTP;
using LitJson;

public class UpdateRecordInterface : MonoBehaviour {

    public GameObject m_objRecordPrefab = null;

    public UIGrid m_objListGrids = null;
    public GameObject m_objUpdateList = null;

    
    public GameObject m_obj = null;

    public GameObject m_objDetailObj = null;
    public UILabel m_objDetailContent = null;
    public UILabel m_objTitle = null;
    public GameObject m_objContentBackground = null;

    void OnLoad(UISystem.LoadOperation op)
    {
        // Marks the screen as still loading, with the loading indicator shown until the response
        // arrives.
        op.bInLoading = true;
        HttpClient.Instance.Request("record.php?do=GetUpdateRecords", null, OnAckGetUpdateRecords);
        UISystem.Instance.ShowLoading(gameObject);

        // m_obj is shown for ZH_CN and hidden for EN. Other language codes keep its prefab state.
        if (GameClient.Instance.m_strLanguage == "ZH_CN")
        {
            m_obj.SetActive(true);
        }
        else if (GameClient.Instance.m_strLanguage == "EN")
        {
            m_obj.SetActive(false);
        }
    }
    void OnAckGetUpdateRecords(Response res)
    {
        
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError == true || res.Success == false)
        {
            // A failed request closes the screen instead of showing an empty list.
            UISystem.Instance.Backward(gameObject);
            return;
        }
        if (res.Data["UpdateRecords"].Count > 0)
        {
            for (int i = 0; i < res.Data["UpdateRecords"].Count; ++i )
            {
                GameObject row = GameObject.Instantiate(m_objRecordPrefab) as GameObject;
                row.transform.parent = m_objListGrids.gameObject.transform;
                
                row.transform.localScale = Vector3.one;
                row.transform.localPosition = new Vector3(0, 0, 0);
                // The rows are named 000, 001 and so on, in the order the server returned them.
                row.name = i.ToString("000");

                row.GetComponent<Record>().Init(res.Data["UpdateRecords"][i], gameObject);
            }
            m_objListGrids.Reposition();
        }

        
    }
    public void ShowContent(string content, string title)
    {
        m_objUpdateList.SetActive(false);
        m_objDetailObj.SetActive(true);
       
        // Each CRLF is doubled so that paragraphs are separated by a blank line.
        m_objDetailContent.text = content.Replace("\r\n", "\r\n\r\n");
        m_objTitle.text = title;
    }

    void Update()
    {
        if (m_objDetailObj.activeSelf == true)
        {
            // The line width is the background width minus the label's x offset and a 10-unit
            // margin. For example, a background of 600 and a label x of 20 give 570.
            m_objDetailContent.lineWidth = (int)(m_objContentBackground.transform.localScale.x - m_objDetailContent.gameObject.transform.localPosition.x - 10);

            BoxCollider collider = m_objDetailContent.transform.gameObject.GetComponent<BoxCollider>();
            // The collider is sized to the text in local units, the background width divided by the
            // label scale. It is then centred down and to the right of the label's top-left pivot.
            collider.size = new Vector3(m_objContentBackground.transform.localScale.x / m_objDetailContent.transform.localScale.x, m_objDetailContent.relativeSize.y, collider.size.z);
            collider.center = new Vector3(collider.size.x / 2, -collider.size.y/2, collider.center.z);

        }
        
    }

    void OnClickBack()
    {
        // When the detail view is open, the first back press returns to the list and clears the
        // detail text.
        if (m_objDetailObj.activeSelf == true)
        {
            m_objUpdateList.SetActive(true);
            m_objDetailObj.SetActive(false);

            m_objDetailContent.text = string.Empty;
            m_objTitle.text = string.Empty;

            return;
        }
        UISystem.Instance.Backward(gameObject);
    }

}
