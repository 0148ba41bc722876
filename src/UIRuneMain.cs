using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rune row of the deck screen: the slots the player's level opens, with the group's runes,
/// and the level that opens the next slot. A slot's "take off" saves the group without that rune.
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

    /// <summary>
    /// "Take off" in a rune slot's detail popup: saves the shown group (the default one, whose runes
    /// the row holds) without that rune, then the deck screen reloads its groups.
    /// </summary>
    void OnGUIUnEquipRune(string id)
    {
        List<string> runes = new List<string>();
        for (int i = 0; i < m_UIRunePlaceElements.Length; i++)
        {
            if (m_UIRunePlaceElements[i].IsEquipRune && m_UIRunePlaceElements[i].RuneID != id)
            {
                runes.Add(m_UIRunePlaceElements[i].RuneID);
            }
        }
        string group = UserData.Instance.Info.DefaultGroup;
        UICardsRunesSet.SaveGroup(group, UserData.Instance.CardGroup.GetUserCardGroup(group).GetUserCardIDs(), runes.ToArray(), delegate(Response res)
        {
            if (res.Success)
            {
                SendMessageUpwards("OnGUIUpdateCardGroup");
            }
        });
    }
}
