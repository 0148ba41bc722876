/*
 * Shows one page of the boss-war honor ranking and opens the reward list. OnLoad requests the
 * ranks from position 1. Each response replaces the grid rows with one RankingElement per
 * RankUser, and stores the player's own rank for OnMyRanks. Init receives the honor and award
 * tables from the boss screen, and OnAwards forwards them unchanged to BossHonorAwards.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Wraps one ranking JSON entry, and its getters parse the underlying field again on every read.
/// </summary>
public class RankUser {
    JsonData m_pobjData;

    public RankUser(JsonData data) {
        m_pobjData = data;
    }

    public string UID { get { return m_pobjData["Uid"].ToString(); } }
    public string Name { get { return m_pobjData["NickName"].ToString(); } }
    public int Level { get { return int.Parse(m_pobjData["Level"].ToString()); } }
    public int Rank { get { return int.Parse(m_pobjData["Rank"].ToString()); } }
    public string Sex { get { return m_pobjData["Sex"].ToString(); } }
    public string Avatar { get { return m_pobjData["Avatar"].ToString(); } }
    public int Honor { get { return int.Parse(m_pobjData["Honor"].ToString()); } }
}

public class BossWarRanks : MonoBehaviour {
    public GameObject m_objRankingElement;

    public UIGrid m_Rankparent;
    /// <summary>
    /// Rows requested per page.
    /// </summary>
    public int m_n32Amount = 10;
    /// <summary>
    /// Starts at 1, so My Ranks shows the top page until a response supplies the real rank.
    /// </summary>
    private int m_n32MyRanking = 1;
    int m_n32MyHonor;
    JsonData m_pobjRankAwards;
    JsonData m_pobjWinAward;
    JsonData m_pobjHonorAwards;
    void OnLoad(UISystem.LoadOperation op) {
        op.bInLoading = true;
        NetSGetRanks(1);
    }

    public void Init(int honor, JsonData rankAwards, JsonData winAward, JsonData honorAwards) {
        m_pobjRankAwards = rankAwards;
        m_pobjWinAward = winAward;
        m_pobjHonorAwards = honorAwards;
        m_n32MyHonor = honor;
    }

    void NetSGetRanks(int index) {
        WWWForm form = new WWWForm();
        form.AddField("StartRank", index);
        form.AddField("Amount", m_n32Amount);
        HttpClient.Instance.Request("boss.php?do=GetRanks", form, NetRGetRanks);
    }

    void NetRGetRanks(Response ret) {
        // Loading ends before the success check, so a failed request also closes the loading
        // screen.
        UISystem.Instance.OnLoadOK(gameObject);
        Debug.Log(ret.ToJson());
        if (ret.Success) {
            UIDraggablePanel panel = m_Rankparent.transform.parent.GetComponent<UIDraggablePanel>();
            panel.ResetPosition();

            // Destroy is deferred to the end of the frame, so the rows are also detached at once,
            // before the new ones are added and repositioned.
            for (int i = 0; i < m_Rankparent.transform.childCount; ++i) {
                Destroy(m_Rankparent.transform.GetChild(i).gameObject);
            }
            m_Rankparent.transform.DetachChildren();

            for (int i = 0; i < ret.Data["RankUsers"].Count; ++i) {
                RankUser ru = new RankUser(ret.Data["RankUsers"][i]);
                GameObject go = Instantiate(m_objRankingElement) as GameObject;
                go.transform.parent = m_Rankparent.transform;
                go.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
                go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                go.name = "Rank_" + i.ToString();
                RankingElement re = go.GetComponent<RankingElement>();
                re.SetRank(ru);
            }

            m_Rankparent.repositionNow = true;
            // The player's rank from this response becomes the start position for OnMyRanks.
            m_n32MyRanking = int.Parse(ret.Data["Rank"].ToString());
        }
    }

    void OnTopRanks() {
        NetSGetRanks(1);
    }

    void OnMyRanks() {
        // Requests the page that starts at the player's own rank, so the player appears as its
        // first row.
        NetSGetRanks(m_n32MyRanking);
    }

    void OnAwards() {
        UISystem.Instance.CreateLayer("BossWar/BossHonorAwards", (layer) => {
            BossHonorAwards awards = layer.GetComponent<BossHonorAwards>();
            awards.Init(m_n32MyHonor, m_pobjRankAwards, m_pobjWinAward, m_pobjHonorAwards);
        });
    }

    void OnReturn() {
        UISystem.Instance.Backward(gameObject);
    }
}
