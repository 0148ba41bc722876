/*
 * Shows one page of achievements as a list, with an optional filter and first-run guide. OnLoad
 * resets the state, and each IniList call rebuilds the list through two chained requests. The
 * first request returns the page's definitions and page totals. The second returns the user's
 * progress, which is matched to the definitions by id. The matched rows are then instantiated as
 * AchieveRecord rows under a fresh grid. The paging and filter clicks change pagenow or
 * achivetype, then call IniList again.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// Each AchieveRecord row gets a reference to this component through Init.
/// </summary>
public class AchieveIterface : MonoBehaviour
{

    //第四阶段新手指导
    public GameObject AchieveGuide;
    //已领取：ylq、可领取：klq、未达成：wdc
    public GameObject ylqsp;
    public GameObject klqsp;
    public GameObject wdcsp;

    /// <summary>
    /// The integer value of the current member is sent to the server as achievementType in both
    /// requests.
    /// </summary>
    private enum AchiveType
    {
        Normal = 1,
        UnLocked = 2,
        Achive = 3,
        Gotted = 4,
    }
    /// <summary>
    /// One slot per definition on the page, filled in the order claimed, finished-unclaimed,
    /// unfinished.
    /// </summary>
    private GameObject[] m_objAchievement;
    public GameObject m_objAchievementPrefab;
    private UIGrid m_objListGrids;
    public UILabel m_labelCnt;
    public StringIDLabel m_achivepoint;
    public UILabel m_page;
    /// <summary>
    /// A clone of listtranshfrom that holds the grid; it is replaced on every IniList call.
    /// </summary>
    private GameObject listCopy;
    public GameObject listtranshfrom;
    public Transform lisach;
    private AchiveType achivetype;

    /// <summary>
    /// Created in OnLoad, but not read or written anywhere else in this class.
    /// </summary>
    private Dictionary<string, JsonData> DataInPage;
    /// <summary>
    /// Total page count as the server's string; OnClickRight parses it to bound paging.
    /// </summary>
    private string pageall;
    private int pagenow;
    private string achivenumall;
    private string achivenum;
    /// <summary>
    /// Not assigned anywhere in this class.
    /// </summary>
    private AchieveRecord[] achievescript;
    /// <summary>
    /// The current page's definitions, read by OnAckGetUserAchievement when it matches progress to
    /// them.
    /// </summary>
    private JsonData AchieveMentData;

    /// <summary>
    /// The guide appears only when AchieveGuidStep is 0 and HaveAchieve is 1. bInLoading is set so
    /// the screen stays in loading state until a callback calls OnLoadOK. The six category
    /// dictionaries are created here because they are only cleared later, never recreated.
    /// </summary>
    void OnLoad(UISystem.LoadOperation op)
    {
        if (UserData.Instance.Info.AchieveGuidStep == 0 && UserData.Instance.Info.HaveAchieve == 1)
            AchieveGuide.SetActive(true);
        else
            AchieveGuide.SetActive(false);

        DataInPage = new Dictionary<string, JsonData>();
        achivetype = AchiveType.Normal;
        pagenow = 1;
        op.bInLoading = true;
        hasFinishModeData = new Dictionary<string, JsonData>();
        hasNoFinishModeData = new Dictionary<string, JsonData>();
        hasFinishUserData = new Dictionary<string, JsonData>();
        hasNoFinishUserData = new Dictionary<string, JsonData>();
        hasFinishUnGetModeData = new Dictionary<string, JsonData>();
        hasFinishUnGetUserData = new Dictionary<string, JsonData>();
        IniList();
    }

    /// <summary>
    /// Destroying the old clone and cloning the template again gives each page or filter an empty
    /// grid, with no rows left from the previous one.
    /// </summary>
    void IniList()
    {
        if (listCopy != null)
        {
            Destroy(listCopy.gameObject);
        }
        listCopy = Instantiate(listtranshfrom) as GameObject;
        listCopy.transform.parent = lisach;
        listCopy.transform.localScale = listtranshfrom.transform.localScale;
        listCopy.transform.localPosition = listtranshfrom.transform.localPosition;
        // The grid must be the clone's first child.
        m_objListGrids = listCopy.transform.GetChild(0).GetComponent<UIGrid>();

        WWWForm form = new WWWForm();
        form.AddField("PageNum", pagenow);
        form.AddField("achievementType", (int)achivetype);
        // The second request is sent only from OnAckGetAchievement, so the calls always run in the
        // order definitions first, then progress.
        HttpClient.Instance.Request("achievement.php?do=GetAchievement", form, OnAckGetAchievement);
        UISystem.Instance.ShowLoading(gameObject);
    }

    void OnAckGetAchievement(Response res)
    {
        // On failure the loading state is cleared and the screen is closed.
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.Instance.Backward(gameObject);
            return;
        }
        pageall = res.Data["PageNumAll"].ToString();
        achivenumall = res.Data["AchieveNumber"].ToString();

        WWWForm form = new WWWForm();
        // The progress request always sends PageNum 0, whatever page is shown; only the type
        // filter follows the current state.
        form.AddField("PageNum", 0);
        form.AddField("achievementType", (int)achivetype);
        HttpClient.Instance.Request("achievement.php?do=GetUserAchievement", form, OnAckGetUserAchievement);

        // This is stored after the second request is sent, so it must be set before
        // OnAckGetUserAchievement runs, which reads it.
        AchieveMentData = res.Data["Achievement"];
    }

    void OnAckGetUserAchievement(Response res)
    {
        // The loading state is cleared before the success check, so it ends on both paths.
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }
        m_achivepoint.Format(res.Data["allAchievementPoint"].ToString());
        achivenum = res.Data["AchieveNumber"].ToString();
        // For example, 12 reached out of 40 gives "12/40".
        m_labelCnt.text = achivenum + "/" + achivenumall;
        m_page.text = pagenow.ToString() + "/" + pageall;
        //Data
        hasFinishModeData.Clear();
        hasFinishUserData.Clear();
        hasNoFinishModeData.Clear();
        hasNoFinishUserData.Clear();
        hasFinishUnGetModeData.Clear();
        hasFinishUnGetUserData.Clear();

       // Each definition lands in exactly one category: at a match the inner loop breaks, and if
       // no id matches, the last j files it as unfinished. Dictionary.Add throws on a repeated
       // AchievementId. Example: Amount 5, Num 7, RewardTag "0" goes to finished-unclaimed; Num 3
       // goes to unfinished with its progress record.
       for (int i = 0; i < AchieveMentData.Count; i++)
        {
            // With no progress records at all, every definition is not done.
            if (res.Data["Achievement"].Count == 0)
            {
                hasNoFinishModeData.Add(AchieveMentData[i]["AchievementId"].ToString(), AchieveMentData[i]);
                hasNoFinishUserData.Add(AchieveMentData[i]["AchievementId"].ToString(), null);
            }
            for (int j = 0; j < res.Data["Achievement"].Count; j++)
            {
                if (int.Parse(AchieveMentData[i]["AchievementId"].ToString()) == int.Parse(res.Data["Achievement"][j]["AchievementId"].ToString()))
                {
                    // The values are parsed as integers, so a non-numeric Num or Amount throws a
                    // FormatException.
                    if (int.Parse(res.Data["Achievement"][j]["Num"].ToString()) >= int.Parse(AchieveMentData[i]["Amount"].ToString()))
                    {
                            //已完成
                            if (res.Data["Achievement"][j]["RewardTag"].ToString() == "1")
                            {
                                //已领取
                                hasFinishModeData.Add(AchieveMentData[i]["AchievementId"].ToString(), AchieveMentData[i]);
                                hasFinishUserData.Add(res.Data["Achievement"][j]["AchievementId"].ToString(), res.Data["Achievement"][j]);
                            }
                            else
                            {
                                //已完成 未领取
                                hasFinishUnGetModeData.Add(AchieveMentData[i]["AchievementId"].ToString(), AchieveMentData[i]);
                                hasFinishUnGetUserData.Add(res.Data["Achievement"][j]["AchievementId"].ToString(), res.Data["Achievement"][j]);
                            }
                            
                    }
                    else
                    {
                        //未完成
                        hasNoFinishModeData.Add(AchieveMentData[i]["AchievementId"].ToString(), AchieveMentData[i]);
                        hasNoFinishUserData.Add(res.Data["Achievement"][j]["AchievementId"].ToString(), res.Data["Achievement"][j]);

                    }
                    break;
                }
                else if (j == res.Data["Achievement"].Count - 1)
                {
                    //未完成
                    hasNoFinishModeData.Add(AchieveMentData[i]["AchievementId"].ToString(), AchieveMentData[i]);
                    // No progress record exists for this id, so null is stored.
                    // AchieveRecord.SetUserInfo shows null as 0 progress.
                    hasNoFinishUserData.Add(AchieveMentData[i]["AchievementId"].ToString(), null);
                }
            }
        }

        //生成列表
        m_objAchievement = new GameObject[AchieveMentData.Count];
        DebugLog.Log("AchieveMentData.Count:" + AchieveMentData.Count);
        int Number = 0;
        foreach (string k in hasFinishModeData.Keys)
        {
            m_objAchievement[Number] = Instantiate(m_objAchievementPrefab) as GameObject;
            m_objAchievement[Number].transform.parent = m_objListGrids.gameObject.transform;
            m_objAchievement[Number].transform.localScale = Vector3.one;
            m_objAchievement[Number].transform.localPosition = new Vector3(0, 0, 0);
            m_objAchievement[Number].name = "hasFinishModeData" + k;

            m_objAchievement[Number].GetComponent<AchieveRecord>().Init(hasFinishModeData[k], this);
            // The user dictionaries use the same id keys as the definition dictionaries, so the
            // lookup by k finds the matching progress.
            m_objAchievement[Number].GetComponent<AchieveRecord>().SetUserInfo(hasFinishUserData[k]);
            Number++;
        }
        foreach (string k in hasFinishUnGetModeData.Keys)
        {
            m_objAchievement[Number] = Instantiate(m_objAchievementPrefab) as GameObject;
            m_objAchievement[Number].transform.parent = m_objListGrids.gameObject.transform;
            m_objAchievement[Number].transform.localScale = Vector3.one;
            m_objAchievement[Number].transform.localPosition = new Vector3(0, 0, 0);
            m_objAchievement[Number].name = "hasFinishUngetModeData" + k;
            m_objAchievement[Number].GetComponent<AchieveRecord>().Init(hasFinishUnGetModeData[k],this);
            m_objAchievement[Number].GetComponent<AchieveRecord>().SetUserInfo(hasFinishUnGetUserData[k]);
            Number++;
        }

        foreach (string k in hasNoFinishModeData.Keys)
        {
            m_objAchievement[Number] = Instantiate(m_objAchievementPrefab) as GameObject;
            m_objAchievement[Number].transform.parent = m_objListGrids.gameObject.transform;
            m_objAchievement[Number].transform.localScale = Vector3.one;
            m_objAchievement[Number].transform.localPosition = new Vector3(0, 0, 0);
            m_objAchievement[Number].name = "hasNoFinishModeData" + k;
            m_objAchievement[Number].GetComponent<AchieveRecord>().Init(hasNoFinishModeData[k],this);
            m_objAchievement[Number].GetComponent<AchieveRecord>().SetUserInfo(hasNoFinishUserData[k]);
            Number++;

        }

        // Laying out the grid only after all rows are added places the rows in the order they were
        // created.
        m_objListGrids.Reposition();
    }

    void OnClickRight()
    {
        // For example, with pageall "3" and pagenow 3, no request is sent; a "LastPageTip" box is
        // shown instead.
        if (pagenow < int.Parse(pageall))
        {
            pagenow++;
            IniList();
        }
        else
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
            {
                Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
                box.Init("LastPageTip", "dialog_sclose");
            });
        }
    }

    /// <summary>
    /// Page 1 is the lower bound; going left from it shows "FirstPageTip" instead of a request.
    /// </summary>
    void OnClickLeft()
    {
        if (pagenow > 1)
        {
            pagenow--;
            IniList();
        }
        else
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
            {
                Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
                box.Init("FirstPageTip", "dialog_sclose");
            });
        }
    }

    //点击返回
    void OnClickBack()
    {
        //第四阶段新手指导，领奖后返回
        if (UserData.Instance.Info.AchieveGuidStep == -1)
        {
            UserData.Instance.RequestUserInfo();
            UISystem.Instance.BroadcastMessage("UpdateAchieve");
        }
        UISystem.Instance.Backward(gameObject);
    }

    //点击可领取
    void OnClickKLQ()
    {
        //第四阶段新手指导，关闭指导框
        if (UserData.Instance.Info.AchieveGuidStep == 0)
        {
            UserData.Instance.Info.AchieveGuidStep = -1;
            AchieveGuide.SetActive(false);
        }

        // Pressing the active filter again returns to Normal; pressing a different one shows only
        // its own highlight. Each filter change restarts at page 1.
        if (achivetype != AchiveType.Achive)
        {
            achivetype = AchiveType.Achive;
            klqsp.SetActive(true);
            wdcsp.SetActive(false);
            ylqsp.SetActive(false);
        }
        else
        {
            achivetype = AchiveType.Normal;
            klqsp.SetActive(false);
        }
        pagenow = 1;
        IniList();

    }
    //点击已领取
    void OnClickYLQ()
    {
        if (achivetype != AchiveType.Gotted)
        {
            achivetype = AchiveType.Gotted;
            ylqsp.SetActive(true);
            klqsp.SetActive(false);
            wdcsp.SetActive(false);
        }
        else
        {
            achivetype = AchiveType.Normal;
            ylqsp.SetActive(false);
        }
        pagenow = 1;
        IniList();
    
    }
    //点击未达成
    void OnClickWDC()
    {
        if (achivetype != AchiveType.UnLocked)
        {
            achivetype = AchiveType.UnLocked;
            wdcsp.SetActive(true);
            ylqsp.SetActive(false);
            klqsp.SetActive(false);
        }
        else
        {
            achivetype = AchiveType.Normal;
            wdcsp.SetActive(false);
        }
        pagenow = 1;
        IniList();
    

    }

    //变量声明区
    private Dictionary<string, JsonData> hasFinishModeData;
    private Dictionary<string, JsonData> hasNoFinishModeData;
    private Dictionary<string, JsonData> hasFinishUserData;
    private Dictionary<string, JsonData> hasNoFinishUserData;
    private Dictionary<string, JsonData> hasFinishUnGetModeData;
    private Dictionary<string, JsonData> hasFinishUnGetUserData;
}
