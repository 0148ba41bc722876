/*
 * Shows the benefits for one VIP level at a time, using the shared VipMainView.Vip as the current
 * level. The arrow handlers move that level within its range, and ShowVipInfo rebuilds the grid:
 * it destroys the old rows and creates one row for each arrData category that has an entry for the
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using RTLService;

public class VipDetailView : MonoBehaviour {
    public GameObject m_ItemView;//only one item
    public UIGrid m_Grid;
    public UISprite m_Sprite_Num;
    public UIButton m_Button_Left;
    public UIButton m_Button_Right;

    GameObject[] ListData = null;

    void OnClose()
    {
           UISystem.Instance.BroadcastMessage ("HideVipDetailView");
    }

    void OnRight()
    {
        // The level can go no higher than VipMax - 1.
        if (VipMainView.Vip == VipMainView.VipMax - 1)
            return;
        VipMainView.Vip++;
        ShowVipInfo();
    }

    void OnLeft()
    {
        // Level 1 is the lowest that can be shown.
        if (VipMainView.Vip == 1)
            return;
        VipMainView.Vip--;
        ShowVipInfo();
    }

    void ShowVipInfo()
    {
        // Level 0 has no detail page, so it is shown as level 1.
        if (VipMainView.Vip == 0)
        {
            VipMainView.Vip = 1;
        }
        m_Sprite_Num.spriteName = "vip_Num1_" + VipMainView.Vip;
        if (VipMainView.Vip == 1)
        {
            m_Button_Left.gameObject.SetActive(false);
        }
        else
        {
            m_Button_Left.gameObject.SetActive(true);
        }

        if (VipMainView.Vip == VipMainView.VipMax - 1)
        {
            m_Button_Right.gameObject.SetActive(false); ;
        }
        else
        {
            m_Button_Right.gameObject.SetActive(true);
        }

        if (ListData != null)
        {
            for (int i = 0; i < ListData.Length; i++)
            {
                if (ListData[i] != null)
                {
                    ListData[i].gameObject.SetActive(false);
                    // Old rows are destroyed before the new list is made; empty slots in the old
                    // list are skipped.
                    Destroy(ListData[i]);
                }
            }
            ListData = null;
        }

        // One slot per category; categories with no entry for this level leave their slot null.
        ListData = new GameObject[VipMainView.arrData.Keys.Count];

        int index = -1;
        foreach (string key in VipMainView.arrData.Keys)
        {
            Dictionary<string, JsonData> levels = VipMainView.arrData[key];
            foreach (string level in levels.Keys)
            {
                // Level keys are strings and are parsed to compare them with the current level.
                if (int.Parse(level) == VipMainView.Vip)
                {
                    index++;
                    ListData[index] = Instantiate(m_ItemView) as GameObject;
                    ListData[index].transform.parent = m_Grid.transform;
                    ListData[index].transform.localScale = Vector3.one;
                    ListData[index].transform.localPosition = new Vector3(0, 0, -50);
                    // Gives each row a zero-padded name in creation order, e.g. 00000001.
                    ListData[index].name = (index + 1).ToString("00000000");
                    ListData[index].GetComponent<VipDetailItemLabel>().m_Label.text = string.Empty;
                    ListData[index].GetComponent<VipDetailItemLabel>().m_Label.text = levels[level]["Info"].ToString();
                    break;
                }
            }
        }
        m_Grid.Reposition();
    }
}
