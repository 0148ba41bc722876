/*
 * Shows the welfare panel. On load and on ReLoad it requests the welfare list from the server and
 * fills a grid with rows: at most one level welfare row, plus one row per pay welfare entry. It
 * also shows or hides the seven-day button effect to match SevenInterface.m_isEffect. The side
 * buttons each close this layer through Backward before opening another.
 */
using UnityEngine;
using LitJson;
using IFacebook;

public class ActionAwardInterface : MonoBehaviour {
    public GameObject m_objCard;
    public UISprite m_objbackground_button_signAward;
    public GameObject m_objAwardInfoPrefab;
    public UIGrid m_objGrid;
    /// <summary>
    /// Reassigned for each list, so after a reply it holds only the PayWelfare rows.
    /// </summary>
    private GameObject[] m_objAwardsInfo;
    private GameObject m_objCardAward;

    private GameObject m_sevenEffect;//七天签到按钮特效

    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
        HttpClient.Instance.Request("shop.php?do=GetWelfare", null, new HttpClient.OnResponse(OnAckGetSignAward));
        UISystem.Instance.ShowLoading(this.gameObject);

        // The effect child under Anchor_left/button_Seven is looked up on first use and cached,
        // then shown or hidden to match the static flag.
        if (SevenInterface.m_isEffect)
        {
            if (m_sevenEffect == null)
            {
                m_sevenEffect = this.transform.FindChild("Anchor_left/button_Seven/ButtonEffect").gameObject;
            }
            m_sevenEffect.SetActive(true);
        }
        else
        {
            if (m_sevenEffect == null)
            {
                m_sevenEffect = this.transform.FindChild("Anchor_left/button_Seven/ButtonEffect").gameObject;
            }
            m_sevenEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Looping by index while destroying works because Unity defers Destroy, so childCount does not
    /// shrink during the loop.
    /// </summary>
    public void ReLoad()
    {
        for (int i = 0; i < m_objGrid.transform.childCount; i++)
        {
            Destroy(m_objGrid.transform.GetChild(i).gameObject);
        }

        HttpClient.Instance.Request("shop.php?do=GetWelfare", null, new HttpClient.OnResponse(OnAckGetSignAward));
        UISystem.Instance.ShowLoading(this.gameObject);
    }

    private void OnAckGetSignAward(Response res)
    {

        UISystem.Instance.OnLoadOK(this.gameObject);

        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(this.gameObject);
            return;
        }

        DebugLog.Log("11111======" + res.Data.ToJson());

        int i = 0;

        i = 0;
        m_objAwardsInfo = new GameObject[res.Data["LevelWelfare"].Count];
        // Only the first LevelWelfare entry without a Get key gets a row, and break stops the loop
        // after it. With entries [Get, no Get, no Get], only index 1 is shown.
        for (i = 0; i < res.Data["LevelWelfare"].Count; i++)
        {
            if (res.Data["LevelWelfare"][i] != null && !res.Data["LevelWelfare"][i].Contains("Get"))
            {
                m_objAwardsInfo[i] = Instantiate(m_objAwardInfoPrefab) as GameObject;
                // The name is a space followed by the three-digit Id, so Id 7 gives " 007".
                m_objAwardsInfo[i].name = " " + int.Parse(res.Data["LevelWelfare"][i]["Id"].ToString()).ToString("000");
                m_objAwardsInfo[i].transform.parent = m_objGrid.transform;
                m_objAwardsInfo[i].transform.localPosition = new Vector3(0, 0, -1);
                m_objAwardsInfo[i].transform.localScale = Vector3.one;
                m_objAwardsInfo[i].GetComponent<ActionAwardInfo>().Init(res.Data["LevelWelfare"][i], i, "LevelWelfare", this);
                break;
            }
        }

        i = 0;
        m_objAwardsInfo = new GameObject[res.Data["PayWelfare"].Count];//可能为数组最多种类的充值领取信息
        // Every PayWelfare entry gets a row with no Get filter; its name is the zero-padded Id
        // without the leading space, so Id 7 gives "007".
        for (i = 0; i < res.Data["PayWelfare"].Count; i++)
        {
             m_objAwardsInfo[i] = Instantiate(m_objAwardInfoPrefab) as GameObject;
             m_objAwardsInfo[i].name = int.Parse(res.Data["PayWelfare"][i]["Id"].ToString()).ToString("000");
             m_objAwardsInfo[i].transform.parent = m_objGrid.transform;
             m_objAwardsInfo[i].transform.localPosition = new Vector3(0, 0, -1);
             m_objAwardsInfo[i].transform.localScale = Vector3.one;
             m_objAwardsInfo[i].GetComponent<ActionAwardInfo>().Init(res.Data["PayWelfare"][i], i, "PayWelfare",this);
        }

        // Lays out all rows added from both lists.
        m_objGrid.Reposition();

        
    }

    void OnClickSignAward()
    {
        UISystem.Instance.Backward(this.gameObject);
        UISystem.Instance.CreateLayer("Activity/SignAwardInterfaceEx");
    }

    void OnClickActivity()
    {
        UISystem.Instance.Backward(this.gameObject);
        UISystem.Instance.CreateLayer("Activity/ActivityInterfaceEx", delegate(GameObject layer)
        {
            ActivityInterface inter = layer.GetComponent<ActivityInterface>();
            inter.Enter(0);
        });
    }

    void OnClickBuy()
    {
        UISystem.Instance.Backward(this.gameObject);
        UserData.Instance.ShowMenuVip = 2;
        UISystem.Instance.CreateLayer("Store/NewRecharge");
    }

    void OnClickClose()
    {
        UISystem.Instance.Backward(this.gameObject);
    }

    void OnClickSoftBlog()
    {
    }

    void OnClickSeven(){
        UISystem.Instance.Backward(this.gameObject);
        UISystem.Instance.CreateLayer("Activity/SevenInterface");
    }
}
