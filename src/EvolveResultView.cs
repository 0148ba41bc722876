/*
 * Shows a card's evolution result, comparing the evolve count, level cap and skill before and
 * after, and writes the new evolution into UserData as soon as it is shown. Init looks up the
 * card, fills the labels, saves the card's current skill and updates the card. For a preview
 * (evolveOrPreview false), OnGUIClickOk calls UpdateCardEvolve again with the saved skill and
 * lower counts. It then reports to the caller and closes. time and newskill keep the raw strings
 * for OnSeeCard.
 */
using UnityEngine;
public class EvolveResultView : MonoBehaviour
{
    public UICardElement m_Element_cardInfo;
    public UILabel m_Label_EvolveTimesB;
    public UILabel m_Label_EvolveTimesA;
    public UILabel m_Label_MaxLevelB;
    public UILabel m_Label_MaxLevelA;
    public UILabel m_Label_SkillInfoB;
    public UILabel m_Label_SkillInfoA;
    public UILabel m_Label_LevelInfo;
    public UILabel m_Label_Exp;
    public UISprite m_Sprite_Exp;
    public Transform m_Transform_Finish;

    public UserCardInfo usercardInfo;
    public UILabel m_detail;
    private OnEvolveResultBack m_OnOnEvolveResultBack;
    /// <summary>
    /// True for a real evolution, which also shows the finish marker; false for a preview that is
    /// rolled back when the view closes.
    /// </summary>
    private bool evolveOrPreview = false;
    private int m_n32SkillBefore;
    public delegate void OnEvolveResultBack(bool evolveOrPreview);
    public string time;
    public string newskill;
    public void DefaultView()
    {
        m_Label_EvolveTimesB.text = string.Empty;
        m_Label_EvolveTimesA.text = string.Empty;
        m_Label_MaxLevelB.text = string.Empty;
        m_Label_MaxLevelA.text = string.Empty;
        m_Label_SkillInfoB.text = string.Empty;
        m_Label_SkillInfoA.text = string.Empty;
        m_Label_Exp.text = string.Empty;
        m_Label_LevelInfo.text = string.Empty;
    }
    public void Init(string userCardid, string times, string oldSKill, string skillId , bool EvolveOrPreview ,int CostChange,OnEvolveResultBack callback)
    {
        m_detail.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("查看详情");
        time = times;
        newskill = skillId;
        gameObject.SetActive(true);
        evolveOrPreview = EvolveOrPreview;
        m_OnOnEvolveResultBack = callback;
        m_Transform_Finish.gameObject.SetActive(EvolveOrPreview);
        // Cards is used when present, and CardGroup is consulted only when Cards is null.
        if (UserData.Instance.Cards != null)
        {
            usercardInfo = UserData.Instance.Cards.GetUserCardInfo(userCardid);
        }
        else if (UserData.Instance.CardGroup != null)
        {
            usercardInfo = UserData.Instance.CardGroup.GetUserCardInfo(userCardid);
        }

        // times must be a numeric string; it is parsed again at each later use.
        m_Element_cardInfo.setCard(usercardInfo.UserCardId, usercardInfo.Level, false, int.Parse(times));
        // A skill id of "0" means no skill and shows the "SkillNone" text.
        if (oldSKill == "0")
        {
            m_Label_SkillInfoB.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("SkillNone");
        }
        else
        {
            SkillData skilldata = Singleton<SkillDataBase>.Instance.GetSkillData(oldSKill);
            m_Label_SkillInfoB.text =skilldata.Name;
        }
        if (skillId == "0")
        {
            m_Label_SkillInfoA.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("SkillNone");
        }
        else
        {
            SkillData skilldata = Singleton<SkillDataBase>.Instance.GetSkillData(skillId);
            m_Label_SkillInfoA.text =skilldata.Name;
        }
        // A CostChange of 1 shows an extra notice box on top of this view.
        if (CostChange == 1)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (layer) =>
            {
                Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
                msgBox.Init("EvoloveResultCost", "dialog_sclose");
            });
        }
        // The skill before is kept for a preview's roll-back to restore.
        m_n32SkillBefore = usercardInfo.SkillNew;
        // The stored evolve count is capped at 5 and the wash count goes up by one; for example,
        // times "7" stores 5.
        if (int.Parse(times) <=5)
        {
            UserData.Instance.UpdateCardEvolve(userCardid, int.Parse(times), int.Parse(skillId),usercardInfo.WashTime+1);
        }
        else
        {
            UserData.Instance.UpdateCardEvolve(userCardid, 5, int.Parse(skillId), usercardInfo.WashTime + 1);
        }
        // Once the evolve level plus the wash count would pass the maximum level, both sides show
        // the maximum level and "Max".
        if ((CardInfo.m_cn32EvolveLevel + usercardInfo.WashTime) > CardInfo.m_cn32MaxLevel)
        {
            m_Label_MaxLevelB.text = "Lv" + CardInfo.m_cn32MaxLevel;
            m_Label_MaxLevelA.text = "Lv" + CardInfo.m_cn32MaxLevel;
            m_Label_EvolveTimesB.text = "Max";
            m_Label_EvolveTimesA.text = "Max";
        }
        else
        {
            // Example: times "3" shows "Lv" followed by the evolve level plus 2 before and plus 3
            // after, with evolve counts 2 and 3.
            m_Label_MaxLevelB.text = "Lv" + (CardInfo.m_cn32EvolveLevel + int.Parse(time) - 1);
            m_Label_MaxLevelA.text = "Lv" + (CardInfo.m_cn32EvolveLevel + int.Parse(time));
            m_Label_EvolveTimesB.text = (int.Parse(times) - 1).ToString();
            m_Label_EvolveTimesA.text = times;
        }
          
       
    }

    #region 查询卡牌详情
    void OnSeeCard()
    {
        // The detail view receives the saved evolve count and new skill, parsed from the kept
        // strings.
        TiptopCardDetails.CreateBaseCardID(usercardInfo.CardId, usercardInfo.Level, 0, int.Parse(time), int.Parse(newskill), usercardInfo.WashTime);
    }
    #endregion

    #region 点击返回按钮
    void OnGUIClickOk()
    {

        if (!evolveOrPreview)
        {
            // A wash count at or above 5 after the decrement restores an evolve count of 5;
            // otherwise the evolution count goes back by one.
            if ((usercardInfo.WashTime - 1) >= 5)
            {
                UserData.Instance.UpdateCardEvolve(usercardInfo.UserCardId, 5, m_n32SkillBefore, (usercardInfo.WashTime - 1));
            }
            else
            {
                UserData.Instance.UpdateCardEvolve(usercardInfo.UserCardId, (usercardInfo.Evolution - 1), m_n32SkillBefore, (usercardInfo.WashTime - 1));
            }
        }
        // The callback runs before the layer closes and receives whether this was a real
        // evolution.
        m_OnOnEvolveResultBack(evolveOrPreview);
        UISystem.Instance.Backward(gameObject);
    }
    #endregion
}
