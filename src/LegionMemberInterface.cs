using LitJson;
using UnityEngine;

/// <summary>
/// The legion's member list (legion.php?do=GetMembers: Members [{Uid, NickName, Level, Duty}]), a
/// row a member, named by its place in the list. A tap on a row opens that member's view over the
/// list; the leave button opens the leave dialog.
/// </summary>
public class LegionMemberInterface : MonoBehaviour
{
    public GameObject m_objGrid;

    public GameObject m_objMemberPrefab;

    public GameObject m_objMemberViewPrefab;

    public GameObject m_objExitPrefab;

    private GameObject m_objTabControl;

    private JsonData m_objMembers;

    public void Init(GameObject tabControl)
    {
        m_objTabControl = tabControl;
        UpdateList();
    }

    public void UpdateList()
    {
        // The reply comes to OnAckMembers, which also clears the loading state shown next.
        HttpClient.Instance.Request("legion.php?do=GetMembers", null, OnAckMembers);
        UISystem.Instance.ShowLoading(m_objTabControl);
    }

    void OnAckMembers(Response res)
    {
        // Loading is cleared before the checks, so a failed request still hides it and leaves the
        // old rows in place.
        UISystem.Instance.OnLoadOK(m_objTabControl);
        if (res.NetError || !res.Success)
        {
            return;
        }
        // Unity's Destroy waits for the end of the frame, so the old rows are still children while
        // the new ones are added.
        foreach (Transform row in m_objGrid.transform)
        {
            Destroy(row.gameObject);
        }
        m_objMembers = res.Data["Members"];
        for (int i = 0; i < m_objMembers.Count; i++)
        {
            GameObject row = Instantiate(m_objMemberPrefab) as GameObject;
            // The row's name is its index into m_objMembers; OnClickMember parses it back, so rows
            // must be rebuilt whenever the list is replaced.
            row.name = i.ToString();
            row.transform.parent = m_objGrid.transform;
            // Rows step 100 units down: the third row (i = 2) sits at y = -200.
            row.transform.localPosition = new Vector3(0, -100 * i, 0);
            row.transform.localScale = Vector3.one;
            row.transform.Find("name").GetComponent<UILabel>().text = m_objMembers[i]["NickName"].ToString();
            row.transform.Find("level").GetComponent<UILabel>().text = m_objMembers[i]["Level"].ToString();
            row.GetComponent<UIButtonMessage>().target = gameObject;
        }
    }

    void OnClickMember(GameObject row)
    {
        GameObject obj = Instantiate(m_objMemberViewPrefab) as GameObject;
        obj.transform.parent = transform.parent;
        obj.transform.localPosition = new Vector3(0, 0, -50);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<MemberViewInterface>().Init(this, m_objMembers[int.Parse(row.name)]);
        // The list hides while the member view, placed beside it under the same parent, is open.
        gameObject.SetActive(false);
    }

    void OnClickExit()
    {
        GameObject obj = Instantiate(m_objExitPrefab) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0, 0, -50);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<MemberExitInterface>().Init(gameObject, m_objTabControl);
    }

    public void OnClickBack()
    {
        UISystem.Instance.Backward(m_objTabControl);
    }
}
