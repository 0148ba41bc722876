using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The recharge screen's payment-channel menu and goods pages. ActivateMenu adds a channel button
/// (a copy of m_MenuItem in m_MenuGrid); a tap on one comes here through its UIButtonMessage
/// (OnMenu) and goes up to the screen as OnClickMenu(index). The goods are kept per channel and
/// shown m_nPageSize to a page in the slots of m_GoodsGrid (copies of m_GoodsItem: Name, Price and
/// a Selected mark); a tap on a slot (OnGoods) chooses its product; OnPrevPage/OnNextPage turn the page.
/// </summary>
public class ExUIMenuGroups : MonoBehaviour
{
    /// <summary>The native store's goods by index (the screens' unused gateway payment reads it).</summary>
    public static Dictionary<int, GoodsData> IOSPw_DicGoods = new Dictionary<int, GoodsData>();

    /// <summary>The prepaid-card channel, paid with card number and password.</summary>
    const string YiBaoChannel = "YiBao";

    public GameObject m_MenuItem;
    public GameObject m_GoodsItem;
    public UIGrid m_MenuGrid;
    public UIGrid m_GoodsGrid;
    public UILabel m_PageLabel;
    public int m_nPageSize = 3;

    List<GameObject> m_listMenu = new List<GameObject>();
    List<string> m_listMenuName = new List<string>();
    List<string> m_listMenuPayID = new List<string>();
    List<GameObject> m_listSlot = new List<GameObject>();
    Dictionary<string, List<GoodsData>> m_dicGoods = new Dictionary<string, List<GoodsData>>();
    int m_nSelectMenu = -1;
    int m_nPage = 0;
    GoodsData m_SelectGoods = null;

    /// <summary>The chosen channel (-1: none); choosing one starts at its first page with no product chosen.</summary>
    public int SelectMenu
    {
        get { return m_nSelectMenu; }
        set
        {
            m_nSelectMenu = value;
            m_nPage = 0;
            m_SelectGoods = null;
            for (int i = 0; i < m_listMenu.Count; i++)
            {
                m_listMenu[i].transform.Find("Selected").gameObject.SetActive(i == value);
            }
        }
    }

    public void ActivateMenu(string name, string payID)
    {
        GameObject item = Instantiate(m_MenuItem) as GameObject;
        item.name = m_listMenu.Count.ToString();
        item.transform.parent = m_MenuGrid.transform;
        item.transform.Find("Name").GetComponent<UILabel>().text = name;
        item.GetComponent<UIButtonMessage>().target = gameObject;
        m_listMenu.Add(item);
        m_listMenuName.Add(name);
        m_listMenuPayID.Add(payID);
        m_dicGoods[payID] = new List<GoodsData>();
    }

    /// <summary>Lays the channel buttons out; with none, no channel is chosen (-1).</summary>
    public void Reposition()
    {
        m_MenuGrid.Reposition();
        SelectMenu = m_listMenu.Count > 0 ? m_nSelectMenu : -1;
    }

    public string GetMenuPayID(int index)
    {
        return index >= 0 && index < m_listMenuPayID.Count ? m_listMenuPayID[index] : null;
    }

    public bool IsYiBaoPay()
    {
        return m_nSelectMenu >= 0 && m_listMenuName[m_nSelectMenu] == YiBaoChannel;
    }

    public GoodsData GetSelectGoods()
    {
        return m_SelectGoods;
    }

    public void ClearMenu(string payID)
    {
        m_dicGoods[payID].Clear();
        ShowNowPageGoods();
    }

    public void AddGoods(GoodsData goods)
    {
        List<GoodsData> list = m_dicGoods[goods.payID];
        goods.index = list.Count;
        list.Add(goods);
    }

    /// <summary>Shows the chosen channel's goods of the current page, and the page as "n/pages".</summary>
    public void ShowNowPageGoods()
    {
        List<GoodsData> goods = NowGoods();
        while (m_listSlot.Count < m_nPageSize)
        {
            GameObject slot = Instantiate(m_GoodsItem) as GameObject;
            slot.name = m_listSlot.Count.ToString();
            slot.transform.parent = m_GoodsGrid.transform;
            slot.GetComponent<UIButtonMessage>().target = gameObject;
            m_listSlot.Add(slot);
        }
        for (int i = 0; i < m_listSlot.Count; i++)
        {
            int n = m_nPage * m_nPageSize + i;
            m_listSlot[i].SetActive(n < goods.Count);
            if (n < goods.Count)
            {
                m_listSlot[i].transform.Find("Name").GetComponent<UILabel>().text = goods[n].productName;
                m_listSlot[i].transform.Find("Price").GetComponent<UILabel>().text = goods[n].productDefaultPrice + " " + goods[n].productDefaultCurrency;
                m_listSlot[i].transform.Find("Selected").gameObject.SetActive(goods[n] == m_SelectGoods);
            }
        }
        m_PageLabel.text = (m_nPage + 1) + "/" + Mathf.Max(1, (goods.Count + m_nPageSize - 1) / m_nPageSize);
        m_GoodsGrid.Reposition();
    }

    List<GoodsData> NowGoods()
    {
        string payID = GetMenuPayID(m_nSelectMenu);
        return payID != null ? m_dicGoods[payID] : new List<GoodsData>();
    }

    void OnMenu(GameObject item)
    {
        SendMessageUpwards("OnClickMenu", m_listMenu.IndexOf(item));
    }

    void OnGoods(GameObject slot)
    {
        List<GoodsData> goods = NowGoods();
        int n = m_nPage * m_nPageSize + m_listSlot.IndexOf(slot);
        if (n < goods.Count)
        {
            m_SelectGoods = goods[n];
            ShowNowPageGoods();
        }
    }

    void OnPrevPage()
    {
        if (m_nPage > 0)
        {
            m_nPage--;
            ShowNowPageGoods();
        }
    }

    void OnNextPage()
    {
        if ((m_nPage + 1) * m_nPageSize < NowGoods().Count)
        {
            m_nPage++;
            ShowNowPageGoods();
        }
    }
}
