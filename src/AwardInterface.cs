/*
 * Lists the player's pending salary awards and claims them. OnLoad requests the list.
 * OnAckGetAwards creates one record row per entry under the grid and sums each entry's value into
 * coin, gem or ticket totals by its type. OnClickReceive asks the server to pay out. On success,
 * OnAckReceive adds the totals to the local user info, zeroes SalaryCount and shows a message
 * whose button closes the screen.
 */
using UnityEngine;

public class AwardInterface: MonoBehaviour
{
    public UIGrid m_objGrids;
    public GameObject m_objAwardRecordPrefab;
    public UILabel m_labelCount;

    string m_strCash;
    GameObject[] m_objRecords;


    int m_n32Coins;
    int m_n32Gem;
    int m_n32Ticket;
    void OnLoad(UISystem.LoadOperation op)
    {
        // bInLoading keeps the loading state open until OnAckGetAwards calls OnLoadOK.
        op.bInLoading = true;
        HttpClient.Instance.Request("user.php?do=GetUserSalary", null, OnAckGetAwards);
    }
    void OnAckGetAwards(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        // A network error or a failed response closes the screen at once, and no rows are built.
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }

        // "SalaryInfos" must exist. An empty list builds no rows and shows "0/100".
        m_objRecords = new GameObject[res.Data["SalaryInfos"].Count];
        for (int i = 0; i < res.Data["SalaryInfos"].Count; ++i)
        {
            m_objRecords[i] = Instantiate(m_objAwardRecordPrefab) as GameObject;
            m_objRecords[i].transform.parent = m_objGrids.transform;
            m_objRecords[i].transform.localPosition = new Vector3(0, 0, 0);
            m_objRecords[i].transform.localScale = Vector3.one;
            // Row names are zero-padded to five digits, so row 7 becomes "00007" and the names
            // sort in list order.
            m_objRecords[i].name = i.ToString("00000");

            // Type "1" adds to coins, "2" to gems and "3" to tickets. Any other type still gets a
            // row but adds to no total.
            if (res.Data["SalaryInfos"][i]["AwardType"].ToString() == "1")
            {
                m_n32Coins += int.Parse(res.Data["SalaryInfos"][i]["AwardValue"].ToString());
            }
            else if (res.Data["SalaryInfos"][i]["AwardType"].ToString() == "2")
            {
                m_n32Gem += int.Parse(res.Data["SalaryInfos"][i]["AwardValue"].ToString());
            }
            else if (res.Data["SalaryInfos"][i]["AwardType"].ToString() == "3")
            {
                m_n32Ticket += int.Parse(res.Data["SalaryInfos"][i]["AwardValue"].ToString());
            }
            m_objRecords[i].GetComponent<AwardPrefab>().Init(res.Data["SalaryInfos"][i]);
        }
		
        m_objGrids.Reposition();
        m_labelCount.text = res.Data["SalaryInfos"].Count.ToString()+"/100";

    }
    void OnClickReceive()
    {
        HttpClient.Instance.Request("user.php?do=AwardSalary", null, OnAckReceive);
        UISystem.Instance.ShowLoading(gameObject);
    }
    void OnAckReceive(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError || !res.Success)
        {
            return;
        }
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (layer) =>
        {
            Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
            box.Init("award_success", "dialog_sclose");
            box.SetCallback(click);
        });


        // The local balances grow by the totals from the fetch; they are not read back from the
        // server. For example, two type-1 rows of 50 and 30 add 80 to Coins, and type-2 totals go
        // into Cash.
        UserData.Instance.Info.SalaryCount = 0;
        if (m_n32Coins != 0)
        {
            UserData.Instance.Info.Coins += m_n32Coins;
        }
        if (m_n32Gem != 0)
        {
            UserData.Instance.Info.Cash += m_n32Gem;
        }
        if (m_n32Ticket != 0)
        {
            UserData.Instance.Info.Ticket += m_n32Ticket;
        }
    }
    void click(int ret)
    {
        OnClickBack();
    }
    void OnClickBack()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
