using UnityEngine;
using LitJson;

/// <summary>
/// The event ranking screen: the rows of the ranking of type CurrentType (players, or legions for
/// rows with a Force), from the server; a tab named after a type shows that ranking.
/// </summary>
public class ActionRankView : MonoBehaviour
{
    /// <summary>The ranking shown, read by its rows (7: segments in place of levels).</summary>
    public static int CurrentType = 1;

    public UIGrid m_objGrid;
    public GameObject m_objItemPrefab;

    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
        RequestRank();
    }

    void RequestRank()
    {
        foreach (Transform child in m_objGrid.transform)
        {
            Destroy(child.gameObject);
        }
        WWWForm form = new WWWForm();
        form.AddField("Type", CurrentType);
        HttpClient.Instance.Request("activity.php?do=GetActionRank", form, OnAckGetRank);
        UISystem.Instance.ShowLoading(gameObject);
    }

    /// <summary>Data["Ranks"][i]: the rows as ActionRankItemView reads them, in rank order.</summary>
    void OnAckGetRank(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }
        JsonData ranks = res.Data["Ranks"];
        for (int i = 0; i < ranks.Count; i++)
        {
            GameObject item = Instantiate(m_objItemPrefab) as GameObject;
            item.name = i.ToString("000");
            item.transform.parent = m_objGrid.transform;
            item.transform.localPosition = new Vector3(0, 0, -1);
            item.transform.localScale = Vector3.one;
            item.GetComponent<ActionRankItemView>().Init(ranks[i]);
        }
        m_objGrid.Reposition();
    }

    /// <summary>A tab, named after its ranking type, sent by its UIButtonMessage.</summary>
    void OnClickType(GameObject tab)
    {
        CurrentType = int.Parse(tab.name);
        RequestRank();
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
