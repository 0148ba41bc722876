using UnityEngine;

/// <summary>
/// The rune row of the deck screen: the slots the player's level opens, with the group's runes,
/// and the level that opens the next slot.
/// </summary>
public class UIRuneMain : MonoBehaviour
{
    public UIRunePlaceElement[] m_UIRunePlaceElements;
    public UILabel m_labelNextLevel;

    public void cleanEquipRunes()
    {
        for (int i = 0; i < m_UIRunePlaceElements.Length; i++)
        {
            m_UIRunePlaceElements[i].setLock(true);
        }
        m_labelNextLevel.gameObject.SetActive(false);
    }

    public void setMaxEquipNum(int num, int nextLevel)
    {
        for (int i = 0; i < m_UIRunePlaceElements.Length; i++)
        {
            m_UIRunePlaceElements[i].setLock(i >= num);
        }
        m_labelNextLevel.gameObject.SetActive(num < m_UIRunePlaceElements.Length);
        m_labelNextLevel.text = "Lv." + nextLevel;
    }

    /// <summary>Into the first open, empty slot.</summary>
    public void EquipRune(string id)
    {
        for (int i = 0; i < m_UIRunePlaceElements.Length; i++)
        {
            if (!m_UIRunePlaceElements[i].IsLock && !m_UIRunePlaceElements[i].IsEquipRune)
            {
                m_UIRunePlaceElements[i].setRuneID(id);
                return;
            }
        }
        DebugLog.LogWarning("UIRuneMain->EquipRune err...." + id);
    }
}
