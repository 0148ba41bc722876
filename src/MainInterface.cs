using UnityEngine;

/// <summary>
/// The main interface (its own script is not among the files): on opening it loads the user info
/// and the decks, which its header (UserInfoNotice) and the screens opened from it read.
/// </summary>
public class MainInterface : MonoBehaviour
{
    /// <summary>The daily-task panel's view; the panel is made over the main interface at the
    /// first tap of its button and kept, hidden by its own close.</summary>
    public GameObject m_objActivenessPrefab;
    GameObject m_objActiveness;
    /// <summary>The menu and society panels, hidden until their buttons show them.</summary>
    public GameObject m_objMenu;
    public GameObject m_objSociety;
    /// <summary>The views that the panels' entries open, each entry named after its view.</summary>
    public string[] m_strPanelViews;

    void OnLoad(UISystem.LoadOperation op)
    {
        UserData.Instance.RequestUserInfo();
        UserData.Instance.RequestUserCardGroup();
    }

    /// <summary>The tutorials that start on the main interface, once its user info is in (they are
    /// set up with the first one).</summary>
    void OnGetUserInfo(Response res)
    {
        if (res.Success && UISystem.Instance.Top == gameObject)
        {
            GuideSystem.Instance.OnEvent(GuideCondition.EnterMainUI);
        }
    }

    /// <summary>The daily-task button (m_activeness): shows the daily-task panel, which loads the
    /// tasks.</summary>
    void OnActiveness()
    {
        if (m_objActiveness == null)
        {
            m_objActiveness = Instantiate(m_objActivenessPrefab) as GameObject;
            m_objActiveness.transform.parent = transform;
            m_objActiveness.transform.localPosition = new Vector3(0, 0, -10);
            m_objActiveness.transform.localScale = Vector3.one;
        }
        m_objActiveness.SetActive(true);
        m_objActiveness.GetComponent<Activeness>().Init();
    }

    /// <summary>The events button (m_pobActivityButton): the events screen, entered at its first
    /// state.</summary>
    void OnActivity()
    {
        UISystem.Instance.CreateLayer("Activity/ActivityInterfaceEx", delegate(GameObject layer)
        {
            layer.GetComponent<ActivityInterface>().Enter(0);
        });
    }

    /// <summary>The timed-reward button (m_pobRegisteredButton): the time and login rewards.</summary>
    void OnRegistered()
    {
        UISystem.Instance.CreateLayer("Activity/SevenInterface");
    }

    /// <summary>The event-ranking button (m_Btn_ActionRank).</summary>
    void OnActionRank()
    {
        UISystem.Instance.CreateLayer("Activity/ActionRankView");
    }

    /// <summary>The world-boss button (m_BossNoticeButton).</summary>
    void OnBossWar()
    {
        UISystem.Instance.CreateLayer("BossWar/BossWar");
    }

    /// <summary>The strengthen-room button (m_buttonStrength).</summary>
    void OnStrength()
    {
        UISystem.Instance.CreateLayer("StrengthenRoom/StrengthenMainInterface");
    }

    /// <summary>The Menu button (m_pobjMenuButton): shows the menu panel, or hides it.</summary>
    void OnMenu()
    {
        m_objMenu.SetActive(!m_objMenu.activeSelf);
    }

    /// <summary>The Society button (m_pobjSocietyButton): shows the society panel, or hides it.</summary>
    void OnSociety()
    {
        m_objSociety.SetActive(!m_objSociety.activeSelf);
    }

    /// <summary>An entry of the menu or society panel: hides the panel and opens the entry's view.</summary>
    void OnPanelEntry(GameObject entry)
    {
        entry.transform.parent.gameObject.SetActive(false);
        UISystem.Instance.CreateLayer(System.Array.Find(m_strPanelViews, view => view.EndsWith("/" + entry.name)));
    }

    /// <summary>The map button (m_buttonMap).</summary>
    void OnMap()
    {
        UISystem.Instance.CreateLayer("MapStage/MapUI");
    }
}
