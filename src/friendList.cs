using UnityEngine;

/// <summary>
/// Friend list screen: one friendPanelControl_blue row per friend (friend.php?do=GetFriends);
/// opens the add-friend screen, which marks the list to be loaded again on return.
/// </summary>
public class friendList : MonoBehaviour
{
    public GameObject m_objFriendPanel;
    public UIGrid m_objGrids;

    bool m_bRefresh = false;

    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
        UserData.Instance.RequestFriends();
    }

    void OnRefresh(UISystem.LoadOperation op)
    {
        if (m_bRefresh)
        {
            m_bRefresh = false;
            UISystem.Instance.ShowLoading(gameObject);
            UserData.Instance.RequestFriends();
        }
    }

    public void setRefresh(bool refresh)
    {
        m_bRefresh = refresh;
    }

    void OnGetFriends(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }
        foreach (Transform row in m_objGrids.transform)
        {
            Destroy(row.gameObject);
        }
        for (int i = 0; i < res.Data["Friends"].Count; i++)
        {
            GameObject obj = (GameObject)Instantiate(m_objFriendPanel);
            obj.transform.parent = m_objGrids.transform;
            obj.transform.localScale = Vector3.one;
            obj.name = i.ToString("000");
            obj.GetComponent<friendPanelControl_blue>().Init(res.Data["Friends"][i]["Uid"].ToString(), gameObject);
        }
        // Laid out in the next frame, when the old rows are gone.
        m_objGrids.repositionNow = true;
    }

    void OnClickAddFriend()
    {
        UISystem.Instance.CreateLayer("Society/friend/friendSearchInterface", delegate(GameObject layer)
        {
            layer.GetComponent<friendSearchInterface>().init(gameObject);
        });
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
