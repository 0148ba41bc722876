/*
 * Lists the legion's emblem awards and leads on to the emblem upgrade or back. Init keeps the
 * legion screen it is given, asks for the awards and shows a loading on that screen; the reply
 * ends the loading and builds the rows. The upgrade and back handlers use the same kept screen, so
 * Init has to run before them.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// The legion technology page: the rewards the legion's emblem level opens (legion.php?do=GetAwards:
/// Awards [{Id, Status, CardId, Text}]), a row each (AwardTechInfo) named "award_" + Id, and the
/// emblem upgrade (UpgradeBadgeInterface, shown in place of the page).
/// </summary>
public class LegionTechnologyInterface : MonoBehaviour
{
    public GameObject m_objGrid;

    public GameObject m_objAwardPrefab;

    public GameObject m_objUpgradeBadgePrefab;

    private GameObject m_objTabControl;

    public void Init(GameObject tabControl)
    {
        m_objTabControl = tabControl;
        HttpClient.Instance.Request("legion.php?do=GetAwards", null, OnAckAwards);
        UISystem.Instance.ShowLoading(m_objTabControl);
    }

    void OnAckAwards(Response res)
    {
        // The loading ends before the reply is checked, so a failed reply still clears it, but no
        // rows are built.
        UISystem.Instance.OnLoadOK(m_objTabControl);
        if (res.NetError || !res.Success)
        {
            return;
        }
        JsonData awards = res.Data["Awards"];
        for (int i = 0; i < awards.Count; i++)
        {
            GameObject row = Instantiate(m_objAwardPrefab) as GameObject;
            row.name = "award_" + awards[i]["Id"].ToString();
            row.transform.parent = m_objGrid.transform;
            // Rows stack downward 120 units apart: the third row (i = 2) sits at y = -240.
            row.transform.localPosition = new Vector3(0, -120 * i, 0);
            row.transform.localScale = Vector3.one;
            row.GetComponent<AwardTechInfo>().Init(awards[i], i, this);
        }
    }

    void OnClickUpgrade()
    {
        JsonData legions = UserData.Instance.Legions.m_pobjData;
        GameObject obj = Instantiate(m_objUpgradeBadgePrefab) as GameObject;
        obj.transform.parent = transform.parent;
        obj.transform.localPosition = new Vector3(0, 0, -50);
        obj.transform.localScale = Vector3.one;
        // The badge name comes from the emblem level: Emblem 3 gives "flag_3".
        obj.GetComponent<UpgradeBadgeInterface>().Init(legions, gameObject, m_objTabControl, "flag_" + legions["MyLegion"]["Emblem"].ToString());
        gameObject.SetActive(false);
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(m_objTabControl);
    }
}
