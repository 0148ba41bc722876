/*
 * Builds the strengthening result view for one card or rune: it looks up the user's item, places
 * an element for it, and fills labels with experience gained, level before and after, stat or
 * skill changes, and a bar showing progress within the new level. InitCard and InitRune store the
 * id, new level and experience so the details button can open the full view later. The strengthen
 * button stays hidden until ShowStrengthResultBtn turns it on, and OnButtonStreng runs the stored
 * callback at most once before closing.
 */
using UnityEngine;
/// <summary>
/// 强化结果页面
/// </summary>
public class StrengthenResult : MonoBehaviour
{
    public Transform m_Cardparent;
    public GameObject m_objCardElement;
    public GameObject m_objRuneElement;
    public UILabel m_labelExp;
    public UILabel m_labelLevel1;
    public UILabel m_labelLevel2;
    public UILabel m_labelAttack1;
    public UILabel m_labelAttack2;
    public UILabel m_labelHp1;
    public UILabel m_labelHp2;
    public UILabel m_labelSkill;
    public UILabel m_labelSkill1;
    public UILabel m_labelSkill2;
    public GameObject m_AttackLine;
    public GameObject m_HpLine;
    public GameObject m_SkillLockLine;
    public GameObject m_SkillRuneLine;
    public UISprite m_uisprExpRed;
    public UILabel m_labeExpNum;
    public UILabel m_uilabLevel;
    public StringIDLabel m_stringID1;
    public UIButton m_StrengthBtn;
    public int l;
    /// <summary>
    /// 判断是卡牌还是符文 true-卡牌 false-符文
    /// </summary>
    private bool m_bIsCard = true;
    private string m_strID;
    private int m_n32level;
    private int m_n32exp;
    /// <summary>
    /// Set through SetStrengBackFun; cleared after it is invoked so a second press cannot run it
    /// again.
    /// </summary>
    private OnStrengBack _BackFun;
    private void Awake()
    {
        // The string ID is cleared and the text is set straight from the language table; the ID
        // label is not used for this text.
        m_stringID1.stringID = string.Empty;
        m_stringID1.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("查看详情");
    }

    public void SetStrengBackFun(OnStrengBack back)
    {
        _BackFun = back;
    }

    // 结果为卡牌时
    private void InitResultCard(string[] s)
    {
        // Expects at least four entries: id, experience, old level, new level. int.Parse throws on
        // a non-numeric entry.
        InitCard(s[0], int.Parse(s[1]), int.Parse(s[2]), int.Parse(s[3]));
    }

    public void InitCard(string id, int exp, int level1, int level2)
    {
        m_StrengthBtn.gameObject.SetActive(false);
        UserCardInfo userCard = null;
        // The main card list is preferred; CardGroup is only a fallback when Cards is null. With
        // neither present, the method logs and stops before touching any view.
        if (UserData.Instance.Cards != null)
        {
            userCard = UserData.Instance.Cards.GetUserCardInfo(id);
        }
        else if (UserData.Instance.CardGroup != null)
        {
            userCard = UserData.Instance.CardGroup.GetUserCardInfo(id);
        }
        if (userCard == null)
        {
            DebugLog.LogError("userCard == null");
            return;
        }
        m_bIsCard = true;
        m_strID = id;
        // Kept for OnGUIClickDefDetails, which reopens details at the new level.
        m_n32level = level2;
        m_n32exp = exp;
        GameObject resultObj = GameObject.Instantiate(m_objCardElement) as GameObject;
        resultObj.transform.parent = m_Cardparent;
        resultObj.transform.localPosition = new Vector3(0, 0, -1);
        resultObj.transform.localScale = new Vector3(1, 1, 1);
        resultObj.name = "CardElement_" + m_strID;
        UICardElement tmpUICard = resultObj.GetComponent<UICardElement>();
        tmpUICard.setCard(userCard.UserCardId, level2,false);
        m_SkillRuneLine.SetActive(false);
        CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(userCard.CardId);
        // Shows the passed-in experience minus the Exp stored on the user card.
        setExp(exp - userCard.Exp);
        setLevel(level1, level2);
        // Stat arrays are indexed directly by level, so both levels must be valid indexes into
        // AttackArray and HpArray.
        setAttack(cardInfo.AttackArray[level1], cardInfo.AttackArray[level2]);
        setHp(cardInfo.HpArray[level1], cardInfo.HpArray[level2]);
        string skillNames = string.Empty;
        // A lock skill is listed only if its unlock level is crossed by this change, i.e. old
        // level below it and new level at or above it. If both are crossed, the names are joined
        // with four spaces.
        if (level1 < CardInfo.m_cn32SkillLevel1 && level2 >= CardInfo.m_cn32SkillLevel1 && !string.IsNullOrEmpty(cardInfo.LockSkill1))
        {
            SkillData skilldata = Singleton<SkillDataBase>.Instance.GetSkillData(cardInfo.LockSkill1);
            skillNames += skilldata.Name;
        }
        if (level1 < CardInfo.m_cn32SkillLevel2 && level2 >= CardInfo.m_cn32SkillLevel2 && !string.IsNullOrEmpty(cardInfo.LockSkill2))
        {
            SkillData skilldata = Singleton<SkillDataBase>.Instance.GetSkillData(cardInfo.LockSkill2);
            skillNames += "    ";
            skillNames += skilldata.Name;
        }
        // With no newly unlocked skill, the skill label is hidden instead of showing empty text.
        if (string.IsNullOrEmpty(skillNames))
        {
            m_labelSkill.gameObject.SetActive(false);
        }
        else
        {
            setSkill(skillNames);
        }
        //设置经验值
        int level = level2 + 1;
        // Evolvable cards have a cap raised by their Evolution count; others stop at
        // m_cn32EvolveLevel. Past the cap, the bar is full and reads "max".
        if (cardInfo.CanEvo == 1)
        {
            if (level > CardInfo.m_cn32EvolveLevel + userCard.Evolution)
            {
                m_uisprExpRed.fillAmount = 1;
                m_labeExpNum.text = "max";
            }
            else
            {
                // ExpArray[level - 1] equals ExpArray[level2], so this is progress within the
                // current level. E.g. ExpArray[3]=100, ExpArray[4]=250, new level 3, exp 160 gives
                // fill 60/150 = 0.4 and label "60/150".
                m_uisprExpRed.fillAmount = (float)(exp - cardInfo.ExpArray[level2]) / (float)(cardInfo.ExpArray[level] - cardInfo.ExpArray[level - 1]);
                m_labeExpNum.text = (exp - cardInfo.ExpArray[level2]).ToString() + "/" + (cardInfo.ExpArray[level] - cardInfo.ExpArray[level - 1]).ToString();
            }
        }
        else
        {
            if (level > CardInfo.m_cn32EvolveLevel)
            {
                m_uisprExpRed.fillAmount = 1;
                m_labeExpNum.text = "max";
            }
            else
            {
                m_uisprExpRed.fillAmount = (float)(exp - cardInfo.ExpArray[level2]) / (float)(cardInfo.ExpArray[level] - cardInfo.ExpArray[level - 1]);
                m_labeExpNum.text = (exp - cardInfo.ExpArray[level2]).ToString() + "/" + (cardInfo.ExpArray[level] - cardInfo.ExpArray[level - 1]).ToString();
            }
        }

        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterStrengthResult);
    }

    // 返回结果为符文时
    private void InitResultRune(string[] s)
    {
        // Same layout as InitResultCard: id, experience, old level, new level.
        InitRune(s[0], int.Parse(s[1]), int.Parse(s[2]), int.Parse(s[3]));
    }

    public void ShowStrengthResultBtn(bool show)
    {
        // Turning it off first makes a true call pass through the inactive state, so its enable
        // handling runs again even if it was already shown.
        m_StrengthBtn.gameObject.SetActive(false);
        m_StrengthBtn.gameObject.SetActive(show);
    }

    public void InitRune(string id, int exp, int level1, int level2)
    {
        m_StrengthBtn.gameObject.SetActive(false);
        UserRuneInfo userRune = null;
        if (UserData.Instance.Runes != null)
        {
            userRune = UserData.Instance.Runes.GetUserRuneInfo(id);
        }
        else if (UserData.Instance.CardGroup != null)
        {
            userRune = UserData.Instance.CardGroup.GetUserRuneInfo(id);
        }
        if (userRune == null)
        {
            DebugLog.LogError("userruneInfo == null");
            return;
        }
        m_bIsCard = false;
        m_strID = id;
        m_n32level = level2;
        m_n32exp = exp;
        GameObject resultObj = GameObject.Instantiate(m_objRuneElement) as GameObject;
        resultObj.transform.parent = m_Cardparent;
        resultObj.transform.localPosition = new Vector3(0, 0, -1);
        resultObj.transform.localScale = new Vector3(1, 1, 1);
        resultObj.name = "RuneElement_" + m_strID;
        UIRuneElement tmpUIRune = resultObj.GetComponent<UIRuneElement>();
        tmpUIRune.setRune(userRune.UserRuneId, level2, false);
        // Runes have no attack, HP or lock-skill rows, so those lines are hidden.
        m_AttackLine.SetActive(false);
        m_HpLine.SetActive(false);
        m_SkillLockLine.SetActive(false);
        RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(userRune.RuneId);
        setExp(exp - userRune.Exp);
        setLevel(level1, level2);
        // The skill for the new level, from the level-to-LockSkill mapping in
        // getRuneSkillIdFromLevel.
        string newSkillId = getRuneSkillIdFromLevel(runeInfo, level2);
        // Old levels 0 to 3 map to LockSkill1 to LockSkill4 as the old skill. For any other old
        // level, or an empty skill id, the rune skill labels are left unchanged.
        if (level1 == 0 && !string.IsNullOrEmpty(runeInfo.LockSkill1) && !string.IsNullOrEmpty(newSkillId))
        {
            SkillData oldSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(runeInfo.LockSkill1);
            SkillData newSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(newSkillId);
            // If the level did not change, the old skill name fills both labels.
            if (level1 != level2)
            {
                setRuneSkill(oldSkillData.Name, newSkillData.Name);
            }
            else
            {
                setRuneSkill(oldSkillData.Name, oldSkillData.Name);
            }
        }
        else if (level1 == 1 && !string.IsNullOrEmpty(runeInfo.LockSkill2) && !string.IsNullOrEmpty(newSkillId))
        {
            SkillData oldSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(runeInfo.LockSkill2);
            SkillData newSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(newSkillId);
            if (level1 != level2)
            {
                setRuneSkill(oldSkillData.Name, newSkillData.Name);
            }
            else
            {
                setRuneSkill(oldSkillData.Name, oldSkillData.Name);
            }
        }
        else if (level1 == 2 && !string.IsNullOrEmpty(runeInfo.LockSkill3) && !string.IsNullOrEmpty(newSkillId))
        {
            SkillData oldSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(runeInfo.LockSkill3);
            SkillData newSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(newSkillId);
            if (level1 != level2)
            {
                setRuneSkill(oldSkillData.Name, newSkillData.Name);
            }
            else
            {
                setRuneSkill(oldSkillData.Name, oldSkillData.Name);
            }
        }
        else if (level1 == 3 && !string.IsNullOrEmpty(runeInfo.LockSkill4) && !string.IsNullOrEmpty(newSkillId))
        {
            SkillData oldSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(runeInfo.LockSkill4);
            SkillData newSkillData = Singleton<SkillDataBase>.Instance.GetSkillData(newSkillId);
            if (level1 != level2)
            {
                setRuneSkill(oldSkillData.Name, newSkillData.Name);
            }
            else
            {
                setRuneSkill(oldSkillData.Name, oldSkillData.Name);
            }
        }
        int level = level2 + 1;
        // Runes use a fixed cap instead of evolution; at or past m_cn32MaxLevel the bar is full
        // and reads "max".
        if (level >= RuneInfo.m_cn32MaxLevel)
        {
            m_uisprExpRed.fillAmount = 1;
            m_labeExpNum.text = "max";
        }
        else
        {
            // Progress within the current level, worked the same way as for cards, using the
            // rune's ExpArray.
            m_uisprExpRed.fillAmount = (float)(exp - runeInfo.ExpArray[level2]) / (float)(runeInfo.ExpArray[level] - runeInfo.ExpArray[level - 1]);
            m_labeExpNum.text = (exp - runeInfo.ExpArray[level2]).ToString() + "/" + (runeInfo.ExpArray[level] - runeInfo.ExpArray[level - 1]).ToString();
        }
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterStrengthResult);
    }
    /// <summary>
    /// Levels 0 to 4 give LockSkill1 to LockSkill5, e.g. level 2 gives LockSkill3; any other level
    /// gives an empty string.
    /// </summary>
    private string getRuneSkillIdFromLevel(RuneInfo runeinfo, int level)
    {
        if (level == 0)
        {
            return runeinfo.LockSkill1;
        }
        if (level == 1)
        {
            return runeinfo.LockSkill2;
        }
        if (level == 2)
        {
            return runeinfo.LockSkill3;
        }
        if (level == 3)
        {
            return runeinfo.LockSkill4;
        }
        if (level == 4)
        {
            return runeinfo.LockSkill5;
        }

        return string.Empty;
    }

    private void setExp(int exp)
    {
        // E.g. 120 is shown as "120EXP".
        m_labelExp.text = exp.ToString() + "EXP";
    }

    private void setLevel(int num1, int num2)
    {
        // E.g. levels 3 and 5 show "LV3", "LV5" and "Lv.5".
        m_labelLevel1.text = "LV" + num1.ToString();
        m_labelLevel2.text = "LV" + num2.ToString();
        m_uilabLevel.text = "Lv." + num2.ToString();
    }

    private void setAttack(int num1, int num2)
    {
        m_labelAttack1.text = num1.ToString();
        m_labelAttack2.text = num2.ToString();
    }

    private void setHp(int num1, int num2)
    {
        m_labelHp1.text = num1.ToString();
        m_labelHp2.text = num2.ToString();
    }

    private void setSkill(string names)
    {
        m_labelSkill.text = names;
    }

    private void setRuneSkill(string skill1, string skill2)
    {
        m_labelSkill1.text = skill1;
        m_labelSkill2.text = skill2;
    }

    private void OnGUIClickDefDetails()
    {
        if (m_bIsCard)
        {
            // Uses the same Cards-then-CardGroup lookup as InitCard, with the id and level stored
            // there.
            UserCardInfo userCard = UserData.Instance.Cards != null ? UserData.Instance.Cards.GetUserCardInfo(m_strID) : UserData.Instance.CardGroup.GetUserCardInfo(m_strID);
            TiptopCardDetails.CreateBaseCardID(userCard.CardId, m_n32level, 0, userCard.Evolution, userCard.SkillNew, userCard.WashTime);
        }
        else 
        {
            UserRuneInfo userRune = UserData.Instance.Runes != null ? UserData.Instance.Runes.GetUserRuneInfo(m_strID) : UserData.Instance.CardGroup.GetUserRuneInfo(m_strID);
            // Rune details also need the stored experience; card details use the card's own
            // Evolution, SkillNew and WashTime.
            TiptopCardDetails.CreateBaseRuneID(userRune.RuneId, m_n32level, m_n32exp);
        }
    }

    private void OnButtonStreng()
    {
        // The callback is invoked once and then dropped; the layer closes whether or not one was
        // set.
        if (_BackFun != null)
        {
            Debug.Log("cccccccccccccccc");
            _BackFun();
            _BackFun = null;
        }
        UISystem.Instance.Backward(gameObject);
    }

    private void onStrenng()
    {
        // Sends OnButtonStrengthen through UISystem's BroadcastMessage instead of calling a
        // handler directly.
        UISystem.Instance.BroadcastMessage("OnButtonStrengthen");
    }

    void OnClickBackButton()
    {
        UISystem.Instance.Backward(gameObject);
    }

    /// <summary>
    /// Callback with no arguments, run when the strengthen button on this view is pressed.
    /// </summary>
    public delegate void OnStrengBack();  
}
