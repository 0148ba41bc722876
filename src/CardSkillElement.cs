using UnityEngine;

/// <summary>
/// A skill icon of the card and rune tips: the skill's name on the icon of its category.
/// </summary>
public class CardSkillElement : MonoBehaviour
{
    public UILabel m_labelName;
    public UISprite m_uisprIcon;

    public void setSkill(string name, object category)
    {
        m_labelName.text = name;
        m_uisprIcon.spriteName = "skill_" + category;
    }
}
