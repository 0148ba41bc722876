/*
 * Refreshes the main screen's player panel and notice buttons from UserData.Instance.Info.
 * OnUpdateUserInfo fills the labels, reloads the head picture when needed and toggles badges and
 * event buttons. It also starts a one-second coroutine that counts down the timed welfare. Several
 * badge changes are deferred through GameClient.Instance.NextTick, so the null checks before
 * scheduling see only objects created on earlier ticks. Static fields keep the welfare flags, the
 * head-refresh request and the product dictionary across instances; ShowProductList fills that
 * dictionary from a JSON array.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class UserInfoNotice : MonoBehaviour
{
    public UILabel m_pobjLvLabel;
    public UILabel m_pobjNameLabel;
    public UILabel m_pobjGemLabel;
    public UILabel m_pobjCoinLabel;
    public UILabel m_pobjRegtimeLabel;
    public UIButton m_pobjSocietyButton;
    public UIButton m_pobjMenuButton;
    public UIButton m_pobActivityButton;
    public UIButton m_pobRegisteredButton;
    public UIButton m_Btn_ActionRank;
    public GameObject m_PlayerHeader;
    public GameObject m_objAwardParent;
    public GameObject m_objAwardPrefab;
    public UIButton m_activeness;
    public UITexture m_objHeaderPic;
    public GameObject m_LabelNew;
    public GameObject m_LabelSigh;
    public GameObject m_BossNoticeButton;
    public GameObject m_CountryNoticeButton;
    public GameObject m_ThieveNoticeButton;
    public GameObject m_WorldTreeButtion;
    private GameObject m_objLabelNew;
    private GameObject m_objLabelSigh;
    public GameObject m_ThiefBossButtion;
    private GameObject m_objThiefBossNotice;
    /// <summary>
    /// Keyed by product identifier; a duplicate identifier in one list makes Add throw after Clear
    /// has already emptied the old entries.
    /// </summary>
    public static Dictionary<string, GoodsData> Apple_DicGoods = new Dictionary<string, GoodsData>();
    public UISprite m_Sprite_Vip;
    public Transform m_Vip;
    public UISprite m_nameBG;
    public GameObject m_buttonStrength;
    public GameObject m_buttonArena;
    public GameObject m_buttonMuse;
    public UISprite m_buttonStrengthsp;
    public UISprite m_buttonArenasp;
    public UISprite m_buttonMusesp;
    public GameObject m_activenessButtonEff;
    public GameObject m_sevenForEffect;
    public GameObject m_sevenForTexture;
    public UISprite m_FreeGoodsInfo;
    /// <summary>
    /// When true, the ready welfare button shows both effect and texture; when false, only the
    /// texture.
    /// </summary>
    public static bool m_bIsEffect = true;
    public static bool m_bIsTexture = false;
    private bool ifStartTime = false;
    private int regtimeNum = 0;
    /// <summary>
    /// Avatar ID last loaded into the head picture; a different ID from the server triggers a
    /// reload.
    /// </summary>
    public string strAvatar = "11";
    /// <summary>
    /// Static request to force a head reload; OnUpdateUserInfo consumes it, loading at once and
    /// again two seconds later through ClearAvatar.
    /// </summary>
    public static bool ifHeadClear = false;
    #region gameobject life's
    private void OnGetUserInfo(Response ret)
    {
        // A failed response only logs and leaves the panel unchanged.
        if (!ret.Success)
        {
            DebugLog.Log("Get User Info failure");
            return;
        }
        if (m_FreeGoodsInfo != null)
        {
            m_FreeGoodsInfo.gameObject.SetActive(false);
        }
        OnUpdateUserInfo();
        // getProductList is called only while the static dictionary is empty.
        if (Apple_DicGoods == null || Apple_DicGoods.Count <= 0)
        {
            getProductList();
        } 
    }
    #endregion

    #region updateUserInfo
    public void getProductList()
    {
    }
    public  void ShowProductList(string info)
    {
        Debug.Log("__________________________PLSIT::::"+info);
        // Expects a JSON array of objects with ProductID and ProductIdentifier fields; old entries
        // are cleared before the new ones are added.
        JsonData json = JsonMapper.ToObject(info);
        Apple_DicGoods.Clear();
        for (int i = 0; i < json.Count; i++)
        {
            GoodsData goodsdata = new GoodsData();
            goodsdata.payID = json[i]["ProductID"].ToString();
            goodsdata.productId = json[i]["ProductIdentifier"].ToString();

            Apple_DicGoods.Add(goodsdata.productId, goodsdata); 
            Debug.Log(goodsdata.productId); 
        }
    }

    void OnGetThieves(Response ret)
    {
        ThievesInfo info = UserData.Instance.Thieves;

        // Only the first thief is checked. A living thief with FleeTime above 0 shows the button,
        // and a dead one or FleeTime below 0 hides it. A living thief with FleeTime exactly 0
        // leaves the button as it was.
        if (info != null && info.Count > 0)
        {
            if (info.Get(0) != null && info.Get(0).isDead == false && info.Get(0).FleeTime > 0)
            {
                m_ThieveNoticeButton.SetActive(true);
            }

            if (info.Get(0) != null)
            {
                if (info.Get(0).isDead || info.Get(0).FleeTime < 0)
                {
                    m_ThieveNoticeButton.SetActive(false);
                }
            }
        }
        else
        {
            m_ThieveNoticeButton.SetActive(false);
        }

    }

    private void CreateThievesNotice()
    {
        m_ThieveNoticeButton.SetActive(true);
    }

    private void DestroyThievesNotice()
    {
        m_ThieveNoticeButton.SetActive(false);
    }

    private void CreateBossLabel()
    {
        m_BossNoticeButton.SetActive(true);
    }
    private void CreateCountryWarLabel()
    {
        m_CountryNoticeButton.SetActive(true);
    }
    private void CreateWorldTreeButton()
    {
        m_WorldTreeButtion.SetActive(true);
    }

    private void CreateThiefBossButtion()
    {
        DebugLog.Log("m_ThiefBossButtion.SetActive(true);");
        m_ThiefBossButtion.SetActive(true);
    }

    private void DestroyThiefBossButton()
    {
        m_ThiefBossButtion.SetActive(false);
    }

    private void DestroyWorldTreeButton()
    {
        m_WorldTreeButtion.SetActive(false);
    }
    private void DestroyCountryWarLabel()
    {
        m_CountryNoticeButton.SetActive(false);
    }
    private void DestroyBossLabel()
    {
        m_BossNoticeButton.SetActive(false);
    }

    /// <summary>
    /// Returns if the badge exists, so a repeated scheduled call makes one copy.
    /// </summary>
    private void CreateNewMailLabel()
    {
        if (m_objLabelSigh != null)
        {
            return;
        }
        m_objLabelSigh = Instantiate(m_LabelSigh) as GameObject;
        m_objLabelSigh.transform.parent = m_pobjMenuButton.transform;
        m_objLabelSigh.transform.localPosition = new Vector3(30.0f, 0.0f, -100f);
        m_objLabelSigh.transform.localScale = Vector3.one;
    }
    private void DestroyNewMailLabel()
    {
        // The field is left set; it compares equal to null only once Unity has finished destroying
        // the object, so a create call in the same frame still returns early.
        if (m_objLabelSigh != null)
        {
            Destroy(m_objLabelSigh);
        }
    }
    private void CreateNewFriendLabel()
    {
        if (m_objLabelNew != null)
        {
            return;
        }
        m_objLabelNew = Instantiate(m_LabelNew) as GameObject;
        m_objLabelNew.transform.parent = m_pobjSocietyButton.transform;
        m_objLabelNew.transform.localPosition = new Vector3(-87.0f, 0.0f, -1f);
        m_objLabelNew.transform.localScale = Vector3.one;
    }

    private void DestroyNewFriendLabel()
    {
        if (m_objLabelNew != null)
        {
            Destroy(m_objLabelNew);
        }
    }

    private void CreateAward()
    {
        m_objAwardPrefab.SetActive(true);
        return;

    }
    private void DestroyAward()
    {
        m_objAwardPrefab.SetActive(false);
    }
   

    private void ClearAvatar() 
    {
        UserInfo info = UserData.Instance.Info;
        if (info == null)
        {
            return;
        }
        // The asset arrives through a callback and is assigned as a texture, so the picture
        // changes only when loading completes.
        ResourceSystem.Load(Common.GetCardHeadPath(UserData.Instance.Info.Avatar, UserData.Instance.Info.Sex.ToString()), delegate(UnityEngine.Object asset)
        {
            m_objHeaderPic.mainTexture = asset as Texture;
        });
    }
   
    void OnUpdateUserInfo()
    {
        UserInfo info = UserData.Instance.Info;
        if (info == null)
        {
            return;
        }
        
        m_pobjLvLabel.text = info.Level.ToString();
        m_pobjGemLabel.text = info.Cash.ToString();
        m_pobjCoinLabel.text = info.Coins.ToString();
        m_pobjNameLabel.text = info.NickName;
        // Example: stored "11" and server avatar "11" skip the load unless a clear was requested.
        if (strAvatar != info.Avatar || ifHeadClear)
        {
            ResourceSystem.Load(Common.GetCardHeadPath(UserData.Instance.Info.Avatar, UserData.Instance.Info.Sex.ToString()), delegate(UnityEngine.Object asset) {
                m_objHeaderPic.mainTexture = asset as Texture;
            });
        }
        // A requested clear also schedules ClearAvatar after two seconds; the flag is then reset,
        // so one request fires once.
        if(ifHeadClear == true)
        {
            Invoke("ClearAvatar", 2.0f);
        }
        ifHeadClear = false;
        strAvatar = UserData.Instance.Info.Avatar;

        // The effect is only turned on here; a zero reward leaves it as it was.
        if (info.TaskDailyReward != 0)
        {
            m_activenessButtonEff.SetActive(true);
        }

        // The friend badge and the legion badge share one object; the legion check runs second and
        // leaves it while friend requests are pending.
        if (info.FriendApplyNum > 0)
        {
            if (m_objLabelNew == null)
            {
                GameClient.Instance.NextTick(CreateNewFriendLabel);
            }
        }
        else
        {
            if (m_objLabelNew != null)
            {
                GameClient.Instance.NextTick(DestroyNewFriendLabel);
            }
        }
        // Legion requests count only when Duty is 1; with no legion this block is skipped and the
        // friend result above stands.
        if (UserData.Instance.Legion != null)
        {
            if (info.LegionerApplyNum > 0 && UserData.Instance.Legion.Duty == 1)
            {
                if (m_objLabelNew == null)
                {
                    GameClient.Instance.NextTick(CreateNewFriendLabel);
                }
            }
            else
            {
                if (m_objLabelNew != null && info.FriendApplyNum == 0)
                {
                    GameClient.Instance.NextTick(DestroyNewFriendLabel);
                }
            }
        }
        if (info.NewEmail > 0)
        {
            if (m_objLabelSigh == null)
            {
                GameClient.Instance.NextTick(CreateNewMailLabel);
            }
        }
        else
        {
            if (m_objLabelSigh != null)
            {
                GameClient.Instance.NextTick(DestroyNewMailLabel);
            }
        }

        if (info.Boss == true)
        {        
            m_BossNoticeButton.SetActive(true);
        }
        else 
        {
            m_BossNoticeButton.SetActive(false);
        }
        if (info.CountryWar == true)
        {        
            m_CountryNoticeButton.SetActive(true);
        }
        else
        {
            m_CountryNoticeButton.SetActive(false);
        }

        // A negative salary count schedules neither call and leaves the award object unchanged.
        if (info.SalaryCount > 0)
        {
            GameClient.Instance.NextTick(CreateAward);
        }
        else if (info.SalaryCount == 0)
        {
            GameClient.Instance.NextTick(DestroyAward);
        }

        // Resetting the counter and stopping the coroutine by name before the checks below lets a
        // positive TimeWelfare restart the countdown from the new value on each refresh.
        regtimeNum = 0;
        ifStartTime = false;
        StopCoroutine("UpdateTime");

        // TimeWelfare -1 hides the welfare button, and 0 shows it as ready, with the effect
        // depending on m_bIsEffect. A positive value is a countdown in seconds that hides both
        // effect and texture until it ends.
        if (info.TimeWelfare == -1)
        {
            m_bIsTexture = false;
            m_pobRegisteredButton.gameObject.SetActive(false);
        }
        else if (info.TimeWelfare == 0)
        {
            m_pobRegisteredButton.gameObject.SetActive(true);
            m_pobjRegtimeLabel.text = string.Empty;
            m_bIsTexture = true;
            if (m_bIsEffect)
            {
                m_sevenForEffect.SetActive(true);
                m_sevenForTexture.SetActive(true);
            }
            else
            {
                m_sevenForEffect.SetActive(false);
                m_sevenForTexture.SetActive(true);
            }

        }
        else
        {
            // A running countdown turns the effect flag back on, so the next ready state shows the
            // effect.
            m_bIsEffect = true;
            m_bIsTexture = false;

            if(m_sevenForEffect != null)
                m_sevenForEffect.SetActive(false);
            m_sevenForTexture.SetActive(false);
            m_pobRegisteredButton.gameObject.SetActive(true);

            if (ifStartTime == false)
            {
                ifStartTime = true;
                regtimeNum = info.TimeWelfare;
                StartCoroutine("UpdateTime");
            }
        }

        // The rank button is reset to y -200 and hidden, then shown when flagged, moving to -290
        // while the welfare button is visible.
        m_Btn_ActionRank.gameObject.transform.localPosition = new Vector3(m_Btn_ActionRank.gameObject.transform.localPosition.x, -200f, m_Btn_ActionRank.gameObject.transform.localPosition.z);
        m_Btn_ActionRank.gameObject.SetActive(false);
        if (info.showAcionView == 1)
        {
            m_Btn_ActionRank.gameObject.SetActive(true);
            if (m_pobRegisteredButton.gameObject.activeSelf == true)
            {
                m_Btn_ActionRank.gameObject.transform.localPosition = new Vector3(m_Btn_ActionRank.gameObject.transform.localPosition.x, -290f, m_Btn_ActionRank.gameObject.transform.localPosition.z);
            }
        }

        // Sprites switch at levels 7, 11 and 21 and are not switched back here.
        if (info.Level >= 7)
        {
            m_buttonStrengthsp.spriteName = "round_qianghuasuo";
        }

        if (info.Level >= 11)
        {
            m_buttonArenasp.spriteName = "round_jingjichang";
        }

        if (info.Level >= 21)
        {
            m_buttonMusesp.spriteName = "round_shenmiao";
        }

        if (info.TreeActStatus == 1)
        {
            CreateWorldTreeButton();
        }
        else
        {
            DestroyWorldTreeButton();
        }
		if( info.ShowThiefBoss == 1)
		{
			CreateThiefBossButtion();
		}
		else{
			DestroyThiefBossButton();
		}

        // The VIP sprite name comes from the level; for example, VipLevel 3 gives
        // "vip_Special_V3". In each branch only the second name-background assignment takes
        // effect.
        if (info.VipLevel >= 1)
        {
            m_Vip.gameObject.SetActive(true);
            m_Sprite_Vip.spriteName = "vip_Special_V" + info.VipLevel;
            m_nameBG.spriteName = "a";
            m_nameBG.spriteName = "defaulta";
        }
        else
        {
            m_nameBG.spriteName = "b"; 
            m_nameBG.spriteName = "default"; 
        }
        // Resizes the name background to the chosen sprite's native size.
        m_nameBG.MakePixelPerfect();

        if (m_FreeGoodsInfo != null)
        {
            m_FreeGoodsInfo.gameObject.SetActive(UserData.Instance.Info.shopFreeBuy == 1);
        }
    }

    IEnumerator UpdateTime()
    {

        // Waits one second before the first tick, so the label keeps its earlier text until then.
        yield return new WaitForSeconds(1f);
        while (true)
        {
            if (regtimeNum > 0)
            {
                // Example: 3661 becomes 3660 and shows "01:01:00". Days fold into hours, so 90000
                // becomes 89999 and shows "24:59:59".
                regtimeNum = regtimeNum - 1;
                TimeSpan ts = new TimeSpan(0, 0, regtimeNum);

                // Reaching zero clears the label, restores the ready visuals as in the TimeWelfare
                // 0 case and stops the coroutine.
                if (regtimeNum == 0)
                {
                    m_pobjRegtimeLabel.text = string.Empty;
                    ifStartTime = false;
                    if (m_bIsEffect)
                    {
                        m_sevenForEffect.SetActive(true);
                        m_sevenForTexture.SetActive(true);
                    }
                    else
                    {
                        m_sevenForEffect.SetActive(false);
                        m_sevenForTexture.SetActive(true);
                    }
                    StopCoroutine("UpdateTime");
                }
                else
                {
                    
                    m_sevenForEffect.SetActive(false);
                    m_sevenForTexture.SetActive(false);
                    m_pobjRegtimeLabel.text = (ts.Days * 24 + ts.Hours).ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                }

            }
            else
            {
                // Reached only when the counter is already zero or below at the start of a tick.
                // Zero ends the same way as above, and a negative value shows "00:00:00" every
                // second.
                TimeSpan ts = new TimeSpan(0, 0, 0);

                if (regtimeNum == 0)
                {
                    m_pobjRegtimeLabel.text = string.Empty;
                    ifStartTime = false;
                    if (m_bIsEffect)
                    {
                        m_sevenForEffect.SetActive(true);
                        m_sevenForTexture.SetActive(true);
                    }
                    else
                    {
                        m_sevenForEffect.SetActive(false);
                        m_sevenForTexture.SetActive(true);
                    }
                    StopCoroutine("UpdateTime");
                }
                else
                {
                    m_sevenForEffect.SetActive(false);
                    m_sevenForTexture.SetActive(false);
                    m_pobjRegtimeLabel.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }
    #endregion

    #region change Button Effect
    
    /// <summary>
    /// Turns the activeness effect on; the Ex variant turns it off.
    /// </summary>
    private void UpdateActivenessButtonEff()
    {
        m_activenessButtonEff.SetActive(true);
    }
    private void UpdateActivenessButtonEffEx()
    {
        m_activenessButtonEff.SetActive(false);
    }

    #endregion

    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
    } 
}
