/*
 * Fills a scrolling grid with reward rows built from three JSON reward tables, and shows the
 * player's honor. Init stores the tables and calls AddAwards. AddAwards resets the panel and
 * clears old rows, then appends rows in a fixed order: rank rows, one win-streak row, then
 * honor-band rows. Every row comes from InstantiateElement, which shares the running counter
 * m_n32Num, so row names run in one sequence across all three passes. The grid is asked to
 * reposition only after all rows exist.
 */
using UnityEngine;
using LitJson;

public class BossHonorAwards : MonoBehaviour {
    /// <summary>
    /// Rank and honor tables are read as JSON arrays by index, while the win award is read as a
    /// single object.
    /// </summary>
    JsonData m_pobjRankAwards;
    JsonData m_pobjWinAward;
    JsonData m_pobjHonorAwards;
    public GameObject m_objHonorAwardElement;
    public UIGrid m_Rankparent;
    public UILabel m_labelMyHonor;
    /// <summary>
    /// Counts the rows built since the last clear, and is used only to name them "Award_0",
    /// "Award_1" and so on.
    /// </summary>
    int m_n32Num = 0;

    /// <summary>
    /// Honor is only displayed here; the three tables are kept for AddAwards, which runs at once.
    /// </summary>
    public void Init(int honor, JsonData rankAwards, JsonData winAward, JsonData honorAwards) {
        m_pobjRankAwards = rankAwards;
        m_pobjWinAward = winAward;
        m_pobjHonorAwards = honorAwards;
        m_labelMyHonor.text = honor.ToString();
        AddAwards();
    }

    void AddAwards() {
        // Expects the grid's parent to carry a UIDraggablePanel, and scrolls it back to the start
        // before refilling.
        UIDraggablePanel panel = m_Rankparent.transform.parent.GetComponent<UIDraggablePanel>();
        panel.ResetPosition();

        // Unity's Destroy takes effect only after the current frame, so the rows are also detached
        // at once; otherwise the grid would still see them when it repositions.
        for (int i = 0; i < m_Rankparent.transform.childCount; ++i) {
            Destroy(m_Rankparent.transform.GetChild(i).gameObject);
        }
        m_Rankparent.transform.DetachChildren();
        // Resetting the counter makes the new rows start again at "Award_0".
        m_n32Num = 0;

        //享有的奖励
        AddRandAwards();
        //连赢奖励
        AddRandWinAward();
        //荣誉奖励
        AddRandHonorAwards();
        // The grid lays the new rows out in its next Update.
        m_Rankparent.repositionNow = true;
    }

    //享有的奖励
    void AddRandAwards() {
        Debug.Log("xxxxxxxxxxxxxxxxx" + m_pobjRankAwards.ToJson());
        // One row per entry; card and magic-stone types fill the award part, and any other type
        // leaves a row with only the rank set.
        for (int i = 0; i < m_pobjRankAwards.Count; i++) {
            HonorAwardElement hae = InstantiateElement();

            // AwardType arrives in its string form and is parsed before it is compared with the
            // AwardType enum.
            int type = int.Parse(m_pobjRankAwards[i]["AwardType"].ToString());
            if (type == (int)AwardType.AT_Card) {
                string card_id = m_pobjRankAwards[i]["AwardValue"].ToString();
                CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(card_id);
                hae.SetTexHead(card_id, "0");
                hae.SetAwardType(HonorAwardElement.AwardType.Card);
                // For cards the name takes the place of the number, and it is left empty when the
                // id is not found in CardDataBase.
                hae.SetAwardNum(cardInfo != null ? cardInfo.CardName : string.Empty);
            } else if (type == (int)AwardType.AT_MagicStone) {
                hae.SetAwardType(HonorAwardElement.AwardType.Magic);
                hae.SetAwardNum(m_pobjRankAwards[i]["AwardValue"].ToString());
            }

            hae.SetRankType(HonorAwardElement.RankType.RankAwards);
            // The rank label shows the entry's StartRank.
            hae.SetRankNum(m_pobjRankAwards[i]["StartRank"].ToString());
        }
    }

    //连赢奖励
    void AddRandWinAward() {
        Debug.Log("yyyyyyyyyyyyyyyyyyy" + m_pobjWinAward.ToJson());
        // A row is created for every type, but only a card award fills it.
        HonorAwardElement hae = InstantiateElement();

        int type = int.Parse(m_pobjWinAward["AwardType"].ToString());
        if (type == (int)AwardType.AT_Coin) {

        } else if (type == (int)AwardType.AT_Card) {
            string card_id = m_pobjWinAward["AwardValue"].ToString();
            CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(card_id);
            hae.SetTexHead(card_id, "0");
            hae.SetAwardType(HonorAwardElement.AwardType.Card);
            hae.SetAwardNum(cardInfo != null ? cardInfo.CardName : string.Empty);
            // A card row gets an empty rank label.
            hae.SetRankNum(string.Empty);
        }
    }

    //荣誉奖励
    void AddRandHonorAwards() {
        Debug.Log("zzzzzzzzzzzzzzzzzzz" + m_pobjHonorAwards.ToJson());
        // The lower bound of the current honor band starts at 0 and then moves up band by band.
        int startValue = 0;
        // Example: EndHonor values 100, 300 and 0 give the labels "0-100", "101-300" and "301-"
        // followed by the "moreValue" text, and that text is left off when the language is JP.
        for (int i = 0; i < m_pobjHonorAwards.Count; i++) {
            HonorAwardElement hae = InstantiateElement();

            int type = int.Parse(m_pobjHonorAwards[i]["AwardType"].ToString());
            if (type == (int)AwardType.AT_Coin) {
                hae.SetAwardType(HonorAwardElement.AwardType.Coins);
                hae.SetAwardNum(m_pobjHonorAwards[i]["AwardValue"].ToString());
                hae.SetRankType(HonorAwardElement.RankType.HonorAwards);

                // An EndHonor of 0 marks the open-ended top band.
                int endHonor = int.Parse(m_pobjHonorAwards[i]["EndHonor"].ToString());

                string inputdata = startValue.ToString() + "-";

                if (endHonor != 0) {
                    inputdata += endHonor.ToString();
                }else if(Singleton<LanguageSystem>.Instance.CurrentLanguage != "JP"){
                    inputdata += Singleton<LanguageSystem>.Instance.IDTable.GetUIString("moreValue");
                }

                // The next band starts one past this band's end, and only coin entries move it
                // forward.
                startValue = endHonor + 1;
                hae.SetRankNum(inputdata);
            }
        }
    }

    HonorAwardElement InstantiateElement() {
        // Setting parent keeps the world transform, so local position and scale are set again to
        // sit the row in grid space, with z at -1.
        GameObject go = Instantiate(m_objHonorAwardElement) as GameObject;
        go.transform.parent = m_Rankparent.transform;
        go.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        go.name = "Award_" + m_n32Num.ToString();
        ++m_n32Num;
        return go.GetComponent<HonorAwardElement>();
    }

    /// <summary>
    /// Closes this layer through UISystem.
    /// </summary>
    void OnReturn() {
        UISystem.Instance.Backward(gameObject);
    }
}
