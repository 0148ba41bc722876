/*
 * Confirmation dialog for one of two actions chosen by type. "baoming" fetches the entry cost from
 * GetLegions and sends EntryFight; "shengji" shows the next-level cost from cached data and sends
 * UpLevel. On success it updates labels on the MyLegionInterface passed as parent, then destroys
 * itself.
 */
using UnityEngine;

public class RegistInterface : MonoBehaviour
{
    private GameObject m_objMyLegionInterface;

    private GameObject m_objTabControl;

    public UILabel m_pobjLabelHint;

    string[] paramList;

    public GameObject warming;

    //初始化（类型， 小银元显示）
    private string type;
    /// <summary>
    /// The entry loading indicator is shown on the given tab control, which SetMoney clears.
    /// </summary>
    public void Init(GameObject parent, GameObject control, string type)
    {
        this.type = type;

        if (type == "baoming")
        {
            HttpClient.Instance.Request("legion.php?do=GetLegions", null, SetMoney);
            UISystem.Instance.ShowLoading(control);
        }
        // The "shengji" cost comes from the cached Legions data, so no request is made, and the
        // warming object is hidden.
        if (type == "shengji")
        {
            string[] paramList = new string[1];
            paramList[0] = UserData.Instance.Legions.m_pobjData["MyLegion"]["NextLevelResoures"].ToString();
            m_pobjLabelHint.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("updateLegionLevelCost$0"), paramList);
            warming.SetActive(false);
        }
        m_objMyLegionInterface = parent;
        m_objTabControl = control;
    }

    //升级响应
    private void ClanLevelUp(Response res)
    {
        UISystem.Instance.OnLoadOK(m_objTabControl);

        if (res.NetError || !res.Success)
        {
            return;
        }
        Debug.Log(res.Data.ToJson());

        // The level label goes up by one and the NextLevelResoures cost is subtracted from the
        // resource label; for example, level 3 with 500 resources and a cost of 200 becomes 4 and
        // 300. Both labels must hold integers for int.Parse.
        m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objLegionLev.GetComponent<UILabel>().text = (int.Parse(m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objLegionLev.GetComponent<UILabel>().text) + 1).ToString();
        m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objLegionMoney.GetComponent<UILabel>().text = (int.Parse(m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objLegionMoney.GetComponent<UILabel>().text) - int.Parse(UserData.Instance.Legions.m_pobjData["MyLegion"]["NextLevelResoures"].ToString())).ToString();
        // The list is refreshed only after the subtraction, so the cost used is the cached one for
        // the level just left.
        UserData.Instance.RequestLegionList();

        Destroy(this.gameObject);
    }

    //获取信息
    private void SetMoney(Response res)
    {
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.OnLoadOK(m_objTabControl);
            return;
        }
        // The entry cost is kept in paramList so OnAckEntryFight can subtract it from the shown
        // resources.
        paramList = new string[1];
        paramList[0] = res.Data["MyLegion"]["join_legion_fight"].ToString();

        m_pobjLabelHint.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("addCountryWarCost$0"), paramList);

        UISystem.Instance.OnLoadOK(m_objTabControl);
    }

    #region 信息发送

    private void OnClickSave()
    {
        // Each type sends one request, and any other type does nothing.
        if (type == "baoming")
        {
            UISystem.Instance.ShowLoading(m_objTabControl);
            HttpClient.Instance.Request("legion.php?do=EntryFight", null, OnAckEntryFight);
        }
        if (type == "shengji")
        {
            HttpClient.Instance.Request("legion.php?do=UpLevel", null, ClanLevelUp);
            UISystem.Instance.ShowLoading(m_objTabControl);
        }
    }

    private void OnAckEntryFight(Response res)
    {
        UISystem.Instance.OnLoadOK(m_objTabControl);
        if (res.NetError || !res.Success)
        {
            return;
        }

        //报名成功
        m_objMyLegionInterface.GetComponent<MyLegionInterface>().BaoMing("4");

        UILabel money = m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objLegionMoney.GetComponentInChildren<UILabel>();
        UISprite spr = m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objResign.GetComponentInChildren<UISprite>();

        // Greys and disables the register button the same way MyLegionInterface.Init does when
        // AddCountryWarBtnShow is "1".
        spr.transform.parent.collider.enabled = false;

        spr.spriteName = "round_cansai_hui";

        // Without the cost reply, the cost of the legion list loaded with the screen is used.
        money.text = (int.Parse(money.text) - int.Parse(paramList != null ? paramList[0] : UserData.Instance.Legions.m_pobjData["MyLegion"]["join_legion_fight"].ToString())).ToString();

        Destroy(this.gameObject);
    }
    #endregion

    /// <summary>
    /// Closes the dialog without sending anything.
    /// </summary>
    private void OnClickBack()
    {

        Destroy(this.gameObject);
    }
}
