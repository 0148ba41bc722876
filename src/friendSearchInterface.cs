/*
 * Lists players who can be added as friends, lets one be selected and sends a friend request for
 * that player. On load, and on refresh, it asks the server for suggestions. A search sends a
 * nickname instead and fills the same grid. Rows come from friendPanelControl_black. This script
 * keeps the selected row, and a successful request flags the previous interface's friend list for
 * refresh.
 */
using UnityEngine;
using System;

public class friendSearchInterface : MonoBehaviour
{
    public GameObject m_objFriendPanel;
    public GameObject m_objGrids;
    public GameObject m_objLabelFriendCnt;
    public GameObject m_objFriendApplyNoticeButton;
    public GameObject m_objLabel_newPrefab;
    public UIInput m_bojSearchLabel;
    public StringIDLabel m_strLabelFriendCnt;

    private GameObject m_objNewFriendNoticeLabel;

    private GameObject m_objLastInterface;


    private String m_strSelectFriend;
    private GameObject m_objSelectGameObject;

    /// <summary>
    /// Row objects returned by the black panel's Init_. Refresh and search destroy these before
    /// asking for new ones.
    /// </summary>
    private GameObject[] m_objFriends;
    private UIGrid m_ObjUIGrid;

    string keyboardText = string.Empty;
    bool ifShowKeyboard = true;
    public GameObject m_List;

    /// <summary>
    /// Stores the interface that opened this screen, which must carry a friendList for
    /// OnAckApplyFriend.
    /// </summary>
    public void init(GameObject obj)
    {
        m_objLastInterface = obj;
    }

    /// <summary>
    /// Setting bInLoading keeps the layer in its loading state until OnAckAddFriends calls
    /// OnLoadOK.
    /// </summary>
    void OnLoad(UISystem.LoadOperation op)
    {
        m_strLabelFriendCnt.stringID = "好友数量";
        op.bInLoading = true;
        m_ObjUIGrid = m_objGrids.GetComponent<UIGrid>();
        HttpClient.Instance.Request("friend.php?do=GetAddFriends", null, OnAckAddFriends);
    }
    /// <summary>
    /// Each frame the list's x is pinned back to 0, leaving y and z as they are.
    /// </summary>
    private void Update()
    {
        if (m_List.transform.localPosition.x != 0)
        {
            m_List.transform.localPosition = new Vector3(0, m_List.transform.localPosition.y, m_List.transform.localPosition.z);
        }
    }
    /// <summary>
    /// Any failed reply, or a missing user info or friend list, closes this screen.
    /// </summary>
    private void OnAckAddFriends(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError || res.Success == false)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }

        if (UserData.Instance.Info == null || UserData.Instance.Friends == null)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }


        UILabel label = m_objLabelFriendCnt.GetComponent<UILabel>();
        // The count is shown as friends over the limit, e.g. 12 friends with a limit of 50 gives
        // "12/50".
        label.text = UserData.Instance.Friends.FriendCnt.ToString() + "/" + UserData.Instance.Info.FriendCountMax.ToString();

        m_objFriends = new GameObject[res.Data["AddFriends"].Count];
        for (int i = 0; i < m_objFriends.Length; i++)
        {
            GameObject obj = (GameObject)Instantiate(m_objFriendPanel);
            obj.transform.parent = m_objGrids.transform;
            obj.transform.localScale = Vector3.one;

            friendPanelControl_black friendPanelControlBlack = obj.GetComponent<friendPanelControl_black>();
            m_objFriends[i] = friendPanelControlBlack.Init_(i, res.Data["AddFriends"][i], "friendSearchInterface", gameObject);

        }
        m_ObjUIGrid.Reposition();
        UISystem.Instance.OnLoadOK(gameObject);
        // The draggable panel is reset one tick later, after the grid has repositioned the new
        // rows.
        GameClient.Instance.NextTick(new Callback(ListReset));
    }

    void ListReset()
    {
        m_ObjUIGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// If a different row was selected before, its colour is restored first, so at most one row
    /// looks selected.
    /// </summary>
    public void SetSelectFriend(String Uid, GameObject obj)
    {
        if (m_objSelectGameObject)
        {
            if (m_objSelectGameObject != obj)
            {
                friendPanelControl_black friendPanel = m_objSelectGameObject.GetComponent<friendPanelControl_black>();
                friendPanel.PrimaryColor();
            }
        }
        m_strSelectFriend = Uid;
        m_objSelectGameObject = obj;
    }
    //上部按钮
    void OnClickApplyButton()
    {
        // Selecting yourself is refused before the null test.
        if (m_strSelectFriend == UserData.Instance.Info.UID)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                delegate(GameObject layer)
                {
                    Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                    messageBox.Init("CannotAddSelf", "dialog_sclose");
                }
            );
            return;
        }
        if (m_strSelectFriend != null)
        {
            // The selected row's colour is restored and the request is sent with its UID as
            // "FUid".
            friendPanelControl_black friendPanel = m_objSelectGameObject.GetComponent<friendPanelControl_black>();
            friendPanel.PrimaryColor();
            WWWForm form = new WWWForm();
            form.AddField("FUid", m_strSelectFriend);
            HttpClient.Instance.Request("friend.php?do=Apply", form, OnAckApplyFriend);
            UISystem.Instance.ShowLoading(gameObject);
        }
        else
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                    delegate(GameObject layer)
                    {
                        Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                        messageBox.Init("Record_Friend", "dialog_sclose");
                    }
            );
        }
    }
    void OnClickFreshButton()
    {
        // Existing rows are destroyed and the selection is cleared before the suggestion list is
        // fetched again.
        if (m_objFriends != null)
        {
            for (int i = 0; i < m_objFriends.Length; i++)
            {
                Destroy(m_objFriends[i]);
            }
        }
        m_objFriends = null;
        m_strSelectFriend = null;
        m_objSelectGameObject = null;

        HttpClient.Instance.Request("friend.php?do=GetAddFriends", null, OnAckAddFriends);
        UISystem.Instance.ShowLoading(gameObject);
    }

    void OnClickBackButton()
    {
        UISystem.Instance.Backward(gameObject);
    }

    /// <summary>
    /// On success the earlier interface's list is marked for refresh and the selection is dropped.
    /// The row itself stays in the grid.
    /// </summary>
    void OnAckApplyFriend(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.Success == false || res.NetError == true)
        {
            DebugLog.Log("Apply Friend is error");
            return;
        }
        friendList list = m_objLastInterface.GetComponent<friendList>();
        list.setRefresh(true);
        m_strSelectFriend = null;
        m_objSelectGameObject = null;
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
            delegate(GameObject layer)
            {
                Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                messageBox.Init("已发送好友申请", "dialog_sclose");
            }
        );
    }

    /// <summary>
    /// The grid is cleared before the request, so an empty search result leaves it empty. The
    /// nickname is trimmed before sending.
    /// </summary>
    void OnSearchButton()
    {
        if (m_objFriends != null)
        {
            for (int i = 0; i < m_objFriends.Length; i++)
            {
                Destroy(m_objFriends[i]);
            }
        }
        m_objFriends = null;
        m_strSelectFriend = null;
        m_objSelectGameObject = null;

        WWWForm form = new WWWForm();
        String content = m_bojSearchLabel.text;
        form.AddField("NickName", content.Trim());
        HttpClient.Instance.Request("friend.php?do=Search", form, OnAckSearch);

        UISystem.Instance.ShowLoading(gameObject);

    }

    void OnAckSearch(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.Success == false || res.NetError == true)
        {
            DebugLog.Log("Apply Friend is error");
            return;
        }

        //此段逻辑不能动
        if (res.Data["Friends"] == null || res.Data["Friends"].Count == 0)
        {
            return;
        }

        DebugLog.Log("search count " + res.Data["Friends"].Count);
        DebugLog.Log(res.Data.ToString());

        // Results are built into the same grid and row array that refresh and the next search
        // destroy.
        m_objFriends = new GameObject[res.Data["Friends"].Count];
        for (int i = 0; i < res.Data["Friends"].Count; i++)
        {
            GameObject obj = (GameObject)Instantiate(m_objFriendPanel);
            obj.transform.parent = m_objGrids.transform;
            obj.transform.localScale = Vector3.one;

            friendPanelControl_black friendPanelControlBlack = obj.GetComponent<friendPanelControl_black>();
            m_objFriends[i] = friendPanelControlBlack.Init_(i, res.Data["Friends"][i], "friendSearchInterface", gameObject);

        }
        m_ObjUIGrid.Reposition();
    }

}
