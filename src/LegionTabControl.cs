using UnityEngine;

/// <summary>
/// The legion screen's tab bar, on its object "LegionTab". A player outside a legion gets the
/// create tab, a member the my-legion, member, mail and technology tabs. Each tab opens its page
/// from its template in the screen, in place of the page open before, and hands it the screen
/// (Init), which the pages close with Backward. The membership is loaded when the screen opens
/// and after a legion is made; the my-legion page gets its data with the legion list.
/// </summary>
public class LegionTabControl : MonoBehaviour
{
    public GameObject m_objLegionCreatButton;

    public GameObject m_objMyLegionButton;

    public GameObject m_objLegionMemberButton;

    public GameObject m_objApplyButton;

    public GameObject m_objTechButton;

    public GameObject m_objCreatLegionPrefab;

    public GameObject m_objMyLegionPrefab;

    public GameObject m_objMemberPrefab;

    public GameObject m_objApplyPrefab;

    public GameObject m_objTechPrefab;

    public GameObject m_objSloganPrefab;

    private GameObject m_objPage;

    private bool m_bWaitLegion;

    private bool m_bWaitLegionList;

    void Start()
    {
        RequestLegion();
    }

    /// <summary>A legion was made: the membership is loaded again, then the member's tabs show.</summary>
    public void CreateLegionSucess()
    {
        RequestLegion();
    }

    void RequestLegion()
    {
        m_bWaitLegion = true;
        UserData.Instance.RequestLegion();
    }

    void OnGetLegion(Response res)
    {
        if (!m_bWaitLegion)
        {
            return;
        }
        m_bWaitLegion = false;
        if (res.NetError || !res.Success)
        {
            return;
        }
        bool member = UserData.Instance.Legion != null;
        m_objLegionCreatButton.SetActive(!member);
        m_objMyLegionButton.SetActive(member);
        m_objLegionMemberButton.SetActive(member);
        m_objApplyButton.SetActive(member);
        m_objTechButton.SetActive(member);
        if (member)
        {
            OnMyLegion();
        }
        else
        {
            OnList();
        }
    }

    /// <summary>The create tab.</summary>
    public void OnList()
    {
        OpenPage(m_objCreatLegionPrefab).GetComponent<CreatLegion>().Init(transform.parent.gameObject);
    }

    public void OnMyLegion()
    {
        MyLegionInterface page = OpenPage(m_objMyLegionPrefab).GetComponent<MyLegionInterface>();
        page.m_objSlogan.GetComponent<UIButtonMessage>().target = gameObject;
        m_bWaitLegionList = true;
        page.RegqusetLegion();
    }

    /// <summary>The legion list came (pages that changed the legion ask for it): a loading shown
    /// for the screen, which the pages hold as their tab control, ends.</summary>
    void OnGetLegionList(Response res)
    {
        UISystem.Instance.OnLoadOK(transform.parent.gameObject);
        if (!m_bWaitLegionList)
        {
            return;
        }
        m_bWaitLegionList = false;
        if (res.NetError || !res.Success)
        {
            return;
        }
        m_objPage.GetComponent<MyLegionInterface>().Init(transform.parent.gameObject);
    }

    public void OnMember()
    {
        OpenPage(m_objMemberPrefab).GetComponent<LegionMemberInterface>().Init(transform.parent.gameObject);
    }

    /// <summary>The legion mail tab.</summary>
    public void OnApply()
    {
        OpenPage(m_objApplyPrefab).GetComponent<LegionApplyInterface>().Init(transform.parent.gameObject);
    }

    public void OnTech()
    {
        OpenPage(m_objTechPrefab).GetComponent<LegionTechnologyInterface>().Init(transform.parent.gameObject);
    }

    /// <summary>The slogan editor (the my-legion page's slogan button), over that page, with the legion's slogan.</summary>
    public void OnSlogan()
    {
        GameObject obj = Instantiate(m_objSloganPrefab) as GameObject;
        obj.transform.parent = m_objPage.transform;
        obj.transform.localPosition = new Vector3(0, 0, -20);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<ChangeSloganInterface>().Init(UserData.Instance.Legions.m_pobjData["MyLegion"]["Slogan"].ToString(), m_objPage);
    }

    GameObject OpenPage(GameObject prefab)
    {
        if (m_objPage != null)
        {
            Destroy(m_objPage);
        }
        m_bWaitLegionList = false;
        m_objPage = Instantiate(prefab) as GameObject;
        m_objPage.transform.parent = transform.parent;
        m_objPage.transform.localPosition = Vector3.zero;
        m_objPage.transform.localScale = Vector3.one;
        return m_objPage;
    }
}
