using UnityEngine;

/// <summary>
/// A skill line on the back of the card tip: name and description, greyed with the level that
/// unlocks it while it is locked.
/// </summary>
public class CardSkillTxtElement : MonoBehaviour
{
    const float LINE_HEIGHT = 20.0f;

    public UILabel m_labelName;
    public UILabel m_labelDesc;
    public StringIDLabel m_LockLevel;

    /// <summary>bUnlock false greys the line (a skill still locked at the card's level).</summary>
    public void SetSkillEx(string name, string desc, bool bUnlock)
    {
        m_labelName.text = name;
        m_labelDesc.text = desc;
        Color color = bUnlock ? Color.white : Color.gray;
        m_labelName.color = color;
        m_labelDesc.color = color;
    }

    /// <summary>0: unlocked, no level shown; else the level the skill unlocks at.</summary>
    public void SetLockLevel(int level)
    {
        m_LockLevel.gameObject.SetActive(level > 0);
        if (level > 0)
        {
            m_LockLevel.stringID = "SkillUnlockLevel";
            m_LockLevel.Format(level.ToString());
        }
    }

    /// <summary>The height of the name line and the description's lines.</summary>
    public float GetHeight()
    {
        int lines = 1 + m_labelDesc.text.Split('\n').Length;
        return lines * LINE_HEIGHT;
    }
}
