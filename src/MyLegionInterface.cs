/*
 * Screen for the player's own legion. Init copies the name, level, resources, rank, member count,
 * notice, frame and emblem from UserData.Instance.Legions into labels and sprites, and shows the
 * leader controls only when Legion Duty is "1". Awake loads two prefabs through callbacks and
 * Start finds two scene objects by name; Init relies on both, since it adds the rename button only
 * if that prefab has arrived and it toggles upButton. Buttons open child screens (badge change,
 * group change, RegistInterface in "baoming" or "shengji" mode, rename view), and the badge and
 * group screens hide this object. Server requests go through HttpClient, and their handlers clear
 * the loading indicator.
 */
using UnityEngine;
using LitJson;

public class MyLegionInterface : MonoBehaviour
{
    /// <summary>
    /// Notice text saved when an edit is submitted; getInfoHandle copies it into both notice labels
    /// once the server accepts it.
    /// </summary>
    private string m_strMsg = string.Empty;
    /// <summary>
    /// Edit toggle for the notice: "0" while viewing and "1" while editing, flipped by
    /// editInfoHandle.
    /// </summary>
    private string m_strAct = "0";

    // 修改军团名称
    private const string m_strSetLegionNameViewPrefab = "GUI/Society/legion/MyLegion/ChangeLegionViewName";
    private const string m_strSetLegionNameBtnViewPrefab = "GUI/Society/legion/MyLegion/LegionChangeNameBtnView";

    GameObject ChangeNameView;

    public GameObject m_objLegionName;

    GameObject ChangeNameBtnView;

    public GameObject m_objLegionMoney;

    public GameObject m_objLegionLev;

    public GameObject m_objLegionRank;

    public GameObject m_objMessageTxt;

    public GameObject m_objMessageInfoTxt;

    public GameObject m_objLegionNum;

    public GameObject m_objEditBtn;

    public GameObject m_ButtonLeveup;

    public GameObject m_ButtonChange;

    public GameObject m_objSlogan;

    public GameObject m_objBadgeFrame;

    public GameObject m_objBadge;

    public GameObject m_objChangeBadgeInterfacePrefab;

    //报名全国联赛
    public GameObject m_objRegistInterfacePrefab;

    public GameObject m_objChangeGroupPrefab;

    //军团贡献按钮
    public GameObject m_objRevalueButton;

    public GameObject m_objResign;

    public GameObject m_objChangeEmblemButton;

    private GameObject m_objTabControl;

    public UIInput chatinput;

    public GameObject tabach;

    public UIAnchor[] anchors;

    private string keyboardText = string.Empty;


    private bool ifShowKeyboard = true;// 判断键盘是否已显示

    private JsonData m_JsData;
    public GameObject GetTabControl()
    {
        return m_objTabControl;
    }
    GameObject changeNameBtn;
    GameObject nameChangeView;

    // Use this for initialization
    void Start()
    {
        tabach = GameObject.Find("LeftAnchormain");
        upButton = GameObject.Find("ButtonLevelUpClan");
    }
    void Awake()
    {
        // Both prefabs arrive through callbacks into fields. Init and ShowChangeLegionNameView
        // check these fields for null, so until loading ends they add no rename button or view.
        ResourceSystem.Load(m_strSetLegionNameViewPrefab, delegate(Object asset)
        {
            ChangeNameView = asset as GameObject;
        });
        ResourceSystem.Load(m_strSetLegionNameBtnViewPrefab, delegate(Object asset)
        {
            ChangeNameBtnView = asset as GameObject;
        });
    }

    /// <summary>
    /// Reads the MyLegion fields with indexers, so every key used here except Rank must be present;
    /// a missing Rank shows "0".
    /// </summary>
    public void Init(GameObject tabControl)
    {
        print("  asdf" + UserData.Instance.Legions.m_pobjData.ToJson());
        UserData.Instance.RequestUserInfo();

        m_objTabControl = tabControl;

        UILabel label = m_objLegionName.GetComponent<UILabel>();
        label.text = UserData.Instance.Legions.m_pobjData["MyLegion"]["Name"].ToString();

        label = m_objLegionLev.GetComponent<UILabel>();
        label.text = UserData.Instance.Legions.m_pobjData["MyLegion"]["LegionLevel"].ToString();

        label = m_objLegionMoney.GetComponent<UILabel>();
        label.text = UserData.Instance.Legions.m_pobjData["MyLegion"]["Resources"].ToString();

        label = m_objLegionRank.GetComponent<UILabel>();

        if (UserData.Instance.Legions.m_pobjData["MyLegion"].Contains("Rank"))
        {
            label.text = UserData.Instance.Legions.m_pobjData["MyLegion"]["Rank"].ToString();
        }
        else
        {
            label.text = "0";
        }

        label = m_objLegionNum.GetComponent<UILabel>();
        label.text = UserData.Instance.Legions.m_pobjData["MyLegion"]["MemberCount"].ToString();

        if (ChangeNameBtnView != null && UserData.Instance.Legion.m_pobjData["Duty"].ToString() == "1")
        {
            changeNameBtn = Instantiate(ChangeNameBtnView) as GameObject;
            changeNameBtn.transform.parent = gameObject.transform;
            changeNameBtn.transform.localScale = Vector3.one;
            // Places the rename button 50 units right of the member-count label, on the name
            // label's row, at z -10.
            changeNameBtn.transform.localPosition = new Vector3(m_objLegionNum.transform.localPosition.x + 50, m_objLegionName.transform.localPosition.y, -10);

        }

        label = m_objMessageTxt.GetComponent<UILabel>();
        label.text = UserData.Instance.Legions.m_pobjData["MyLegion"]["Notice"].ToString();

        // The notice label's parent collider starts disabled so the notice can't be edited;
        // editInfoHandle enables it only in edit mode.
        label.transform.parent.collider.enabled = false;

        label = m_objMessageInfoTxt.GetComponent<UILabel>();
        label.text = UserData.Instance.Legions.m_pobjData["MyLegion"]["Notice"].ToString();

        UISprite sprite = m_objBadgeFrame.GetComponent<UISprite>();
        // The frame sprite name is "legion_frame0" followed by Force, so Force 2 gives
        // legion_frame02.
        sprite.spriteName = "legion_frame0" + UserData.Instance.Legions.m_pobjData["MyLegion"]["Force"];

        sprite = m_objBadge.GetComponent<UISprite>();
        sprite.spriteName = "flag_" + UserData.Instance.Legions.m_pobjData["MyLegion"]["Emblem"].ToString();

        // When Duty is not "1", the change, level-up, contribution, register and emblem buttons
        // are hidden. For a leader whose AddCountryWarBtnShow is "1", the register button is
        // greyed and its collider disabled, matching what RegistInterface does after a successful
        // entry.
        if (UserData.Instance.Legion.m_pobjData["Duty"].ToString() != "1")
        {
            m_ButtonChange.SetActive(false);
            m_ButtonLeveup.SetActive(false);
            m_objRevalueButton.SetActive(false);

            m_objResign.SetActive(false);
            m_objChangeEmblemButton.SetActive(false);
        }
        else
        {
            if (UserData.Instance.Legions.m_pobjData["MyLegion"]["AddCountryWarBtnShow"].ToString() == "1")
            {
                m_objResign.collider.enabled = false;
                if (m_objResign.GetComponentInChildren<UISprite>() != null)
                {
                    m_objResign.GetComponentInChildren<UISprite>().spriteName = "round_cansai_hui";
                }
            }
        }
        Debug.Log("cccccccc");
        // upButton is hidden first and shown again only for a leader below LegionSetting's max
        // level. It comes from Start, so Start must run before Init.
        upButton.SetActive(false);
        if (UserData.Instance.Legion.m_pobjData["Duty"].ToString() == "1"
            && int.Parse(UserData.Instance.Legions.m_pobjData["MyLegion"]["LegionLevel"].ToString()) < Singleton<LegionSetting>.Instance.legion_max_level())
        {
            upButton.SetActive(true);
            // m_ButtonLeveup is set only inside the leader-below-max branch; otherwise it keeps
            // its earlier state, which is hidden for non-leaders.
            if (int.Parse(UserData.Instance.Legions.m_pobjData["MyLegion"]["LegionLevel"].ToString()) < Singleton<LegionSetting>.Instance.legion_max_level())
            {
                m_ButtonLeveup.SetActive(true);
            }
            else
            {
                m_ButtonLeveup.SetActive(false);
            }
        }
    }
    GameObject upButton;

    public UIInput m_pobjInput;

    private int _opType;

    /// <summary>
    /// Each frame, while m_pobjInput has focus, the screen sits at local y 180 and tabach is
    /// hidden; otherwise y is 0 and tabach is shown. Only y changes, and tabach comes from Start.
    /// </summary>
    void Update()
    {
        Vector3 pos = transform.localPosition;
        if (m_pobjInput.selected)
        {
            tabach.SetActive(false);
            pos.y = 180;
        }
        else
        {
            tabach.SetActive(true);
            pos.y = 0;
        }
        transform.localPosition = pos;
    }

    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);

        if (pause)
        {
            return;
        }
    }

    /// <summary>
    /// The first call enters edit mode: it enables the notice label's collider, swaps the button
    /// sprite and hides the read-only copy. The second call sends the label text as Content with
    /// Type "2" and stores it in m_strMsg. It returns to view mode at once, without waiting for the
    /// reply.
    /// </summary>
    private void editInfoHandle()
    {

        UISprite sprite = m_objEditBtn.GetComponent<UISprite>();

        var label = m_objMessageTxt.GetComponent<UILabel>();

        if (m_strAct == "0")
        {
            m_strAct = "1";

            label.transform.parent.collider.enabled = true;

            sprite.spriteName = "rect_baocun";
            m_objMessageInfoTxt.SetActive(false);
        }
        else
        {
            m_strAct = "0";

            sprite.spriteName = "rect_xiugai";
            m_strMsg = label.text;

            WWWForm form = new WWWForm();
            form.AddField("Content", label.text);
            form.AddField("Type", "2");
            HttpClient.Instance.Request("legion.php?do=SetInfo", form, getInfoHandle);

            m_objMessageInfoTxt.SetActive(true);
            UISystem.Instance.ShowLoading(this.gameObject);
            label.transform.parent.collider.enabled = false;
        }
    }
    public void RegqusetLegion()
    {
        UserData.Instance.RequestLegionList();
    }
    /// <summary>
    /// On failure only the indicator is cleared, so the edited text stays in m_objMessageTxt while
    /// the read-only label keeps the old notice.
    /// </summary>
    private void getInfoHandle(Response res)
    {
        UISystem.Instance.OnLoadOK(this.gameObject);

        if (res.NetError || !res.Success)
        {
            DebugLog.Log("agree friend apply failure");
            return;
        }

        UILabel label = m_objMessageTxt.GetComponent<UILabel>();
        label.text = m_strMsg;
        label = m_objMessageInfoTxt.GetComponent<UILabel>();
        label.text = m_strMsg;
    }

    public void OnClickBack()
    {
        UISystem.Instance.Backward(m_objTabControl);
    }

    public void ClickChangeFlag()
    {
        // The badge screen is placed under this object's parent at (0, 100, -50) and given this
        // object and the tab control before this screen is hidden.
        GameObject obj = Instantiate(m_objChangeBadgeInterfacePrefab) as GameObject;
        obj.transform.parent = gameObject.transform.parent;
        obj.transform.localPosition = new Vector3(0, 100, -50);
        obj.transform.localScale = Vector3.one;

        ChangeBadgeInterface objScript = obj.GetComponent<ChangeBadgeInterface>();
        objScript.Init(this.gameObject, m_objTabControl);
        gameObject.SetActive(false);
    }

    public void ClickChangePower()
    {
        // _opType records which action asked for the status; OnAckChangeCapital acts only on 1.
        _opType = 1;
        WWWForm form = new WWWForm();
        HttpClient.Instance.Request("forcefight.php?do=GetChangeStatus", form, OnAckChangeCapital);
    }

    /// <summary>
    /// The group-change screen opens only when Status is 1 and CurrentStatus is "3". Status 1 with
    /// any other CurrentStatus shows a message box, and any other Status does nothing.
    /// </summary>
    void OnAckChangeCapital(Response res)
    {
        UISystem.Instance.OnLoadOK(m_objTabControl);

        if (res.NetError || !res.Success) return;

        bool canChange = false;
        print(res.CurrentStatus);
        if (res.CurrentStatus == "3")
        {
            canChange = true;
        }

        if (res.Status == 1)
        {
            switch (_opType)
            {
                case 1:
                    if (canChange == true)
                    {
                        GameObject obj = Instantiate(m_objChangeGroupPrefab) as GameObject;
                        obj.transform.parent = gameObject.transform.parent;
                        obj.transform.localPosition = new Vector3(0, 0, -50);
                        obj.transform.localScale = Vector3.one;

                        ChangeGroupInterface objScript = obj.GetComponent<ChangeGroupInterface>();
                        objScript.Init(this.gameObject, m_objTabControl);
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                        delegate(GameObject layer)
                        {
                            Alpha_MsgBox objScript = layer.GetComponent<Alpha_MsgBox>();
                            objScript.Init("unOperaLegionChangeCountry", "dialog_sclose");
                        }
                        );
                    }
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;

            }
        }

    }

    void GetState(Response res)
    {
        UISystem.Instance.OnLoadOK(m_objTabControl);

        if (res.NetError || !res.Success) return;

        // Reads AddCountryWarBtnShow from a fresh GetLegions reply rather than the cached Legions
        // data.
        string stata = res.Data["MyLegion"]["AddCountryWarBtnShow"].ToString();

        BaoMing(stata);
    }

    public void ClickBaoMing()
    {
        HttpClient.Instance.Request("legion.php?do=GetLegions", null, GetState);
        UISystem.Instance.ShowLoading(m_objTabControl);
    }

    /// <summary>
    /// "0" opens RegistInterface in "baoming" mode, "1" and "4" show the same tip box, and "2"
    /// sends EntryFight and ignores the reply. Any other value does nothing. RegistInterface calls
    /// this with "4" after a successful entry.
    /// </summary>
    public void BaoMing(string stata)
    {

        if (stata == "0")
        {
            GameObject obj = Instantiate(m_objRegistInterfacePrefab) as GameObject;
            obj.transform.parent = gameObject.transform.parent;
            obj.transform.localPosition = new Vector3(0, 0, -50);
            obj.transform.localScale = Vector3.one;

            RegistInterface objScript = obj.GetComponent<RegistInterface>();
            objScript.Init(this.gameObject, m_objTabControl, "baoming");
        }
        else if (stata == "1")
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                delegate(GameObject layer)
                {
                    Alpha_MsgBox objScript = layer.GetComponent<Alpha_MsgBox>();
                    objScript.Init("addCountryWarSuccessTips", "dialog_sclose");
                }
            );
        }
        else if (stata == "2")
        {
            HttpClient.Instance.Request("legion.php?do=EntryFight", null, delegate(Response res)
            {

            }
                );
        }
        else if (stata == "4")
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                delegate(GameObject layer)
                {
                    Alpha_MsgBox objScript = layer.GetComponent<Alpha_MsgBox>();
                    objScript.Init("addCountryWarSuccessTips", "dialog_sclose");
                }
            );
        }
    }
    //升级处理
    public void OnClickUpClan()
    {
        // The level is checked against the cached Legions data, which RegistInterface refreshes
        // after a level-up. At max level the click does nothing.
        if (int.Parse(UserData.Instance.Legions.m_pobjData["MyLegion"]["LegionLevel"].ToString()) < Singleton<LegionSetting>.Instance.legion_max_level())
        {
            GameObject obj = Instantiate(m_objRegistInterfacePrefab) as GameObject;
            obj.transform.parent = gameObject.transform.parent;
            obj.transform.localPosition = new Vector3(0, 0, -50);
            obj.transform.localScale = Vector3.one;

            RegistInterface objScript = obj.GetComponent<RegistInterface>();
            objScript.Init(this.gameObject, m_objTabControl, "shengji");
        }
    }

    public void ShowChangeLegionNameView()
    {
        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxx");
        if (ChangeNameView != null)
        {
            // The rename view becomes a child of this object at z -20 and receives this object
            // through Init.
            nameChangeView = Instantiate(ChangeNameView) as GameObject;
            nameChangeView.transform.parent = this.gameObject.transform;
            nameChangeView.transform.localScale = Vector3.one;
            nameChangeView.transform.localPosition = new Vector3(0f, 0f, -20f);
            nameChangeView.GetComponent<LegionNameChangeView>().Init(this.gameObject);
        }
    }

    /// <summary>
    /// Changes only the shown name label; the cached Legions data keeps the old name.
    /// </summary>
    private void ChangeLegionNameOver(string name)
    {
        UILabel label = m_objLegionName.GetComponent<UILabel>();

        label.text = name;
    }

}
