using LitJson;
using UnityEngine;

/// <summary>
/// One member's view over the member list: name and level, and for the leader, on any other
/// member, the buttons to remove the member (Kick) or hand the leadership over (Change) through
/// MemberKickChangeInterface.
/// </summary>
public class MemberViewInterface : MonoBehaviour
{
    public UILabel m_labelName;

    public UILabel m_labelLevel;

    public GameObject m_objKickButton;

    public GameObject m_objChangeButton;

    public GameObject m_objKickChangePrefab;

    private LegionMemberInterface m_objList;

    private JsonData m_objMember;

    public void Init(LegionMemberInterface list, JsonData member)
    {
        m_objList = list;
        m_objMember = member;
        m_labelName.text = member["NickName"].ToString();
        m_labelLevel.text = member["Level"].ToString();
        bool leader = UserData.Instance.Legion.Duty == 1 && member["Duty"].ToString() != "1";
        m_objKickButton.SetActive(leader);
        m_objChangeButton.SetActive(leader);
    }

    void OnClickKick()
    {
        OpenConfirm("Kick");
    }

    void OnClickChange()
    {
        OpenConfirm("Change");
    }

    void OpenConfirm(string type)
    {
        GameObject obj = Instantiate(m_objKickChangePrefab) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0, 0, -20);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<MemberKickChangeInterface>().Init(this, m_objMember["Uid"].ToString(), m_objMember["NickName"].ToString(), type);
    }

    /// <summary>Closes the view (and the dialog in it) and shows the list again.</summary>
    public void OnClickReturn()
    {
        m_objList.gameObject.SetActive(true);
        Destroy(gameObject);
    }

    public void UpdateList()
    {
        m_objList.UpdateList();
    }
}
