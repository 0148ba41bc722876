/*
 * Manages a fixed array of rune slots. Init numbers and locks them, and setMaxEquipNum unlocks a
 * leading run. EquipRune fills the first free unlocked slot unless a rune of the same type is
 * already equipped. UnEquipRune empties a slot found through an ID-to-slot map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Connect;

public class UIRunePlaceMain : MonoBehaviour
{
    private int m_32MaxEquipNum = 0;
    public UIRunePlaceElement[] m_UIRunePlaceElements;
    /// <summary>
    /// Maps each rune ID that EquipRune placed to its slot index, so UnEquipRune can find it.
    /// </summary>
    private Dictionary<String, int> m_dicEquipRunes = new Dictionary<string, int>();

    public void Init()
    {
        for (int i = 0; i < m_UIRunePlaceElements.Length; ++i)
        {
            m_UIRunePlaceElements[i].setLock(true);
            m_UIRunePlaceElements[i].Pos = i;
        }
    }

    public bool FindRune(String id)
    {
        // Matches the exact ID string rather than the rune type, and looks only at the first
        // m_32MaxEquipNum slots.
        for (int i = 0; i < m_32MaxEquipNum; ++i)
        {
            if (!m_UIRunePlaceElements[i].IsLock && m_UIRunePlaceElements[i].IsEquipRune
                && m_UIRunePlaceElements[i].RuneID == id)
            {
                return true;
            }
        }
        return false;
    }

    public bool EquipRune(String id)
    {
        DebugLog.Log("UIRunePlaceMain->EquipRune: " + id);
        //check same rune
        bool equip = false;

        int pos = -1;
        // A single pass checks every unlocked, equipped slot for the same rune type and also
        // remembers the first unlocked empty slot. For example, with slots [A, empty, B],
        // equipping another B fails at i = 2, and equipping C goes to slot 1.
        for (int i = 0; i < m_UIRunePlaceElements.Length; ++i)
        {
            if (!m_UIRunePlaceElements[i].IsLock && m_UIRunePlaceElements[i].IsEquipRune)
            {
                UserRuneInfo oldRuneInfo = UserData.Instance.Runes.GetUserRuneInfo(m_UIRunePlaceElements[i].RuneID);
                UserRuneInfo newRuneInfo = UserData.Instance.Runes.GetUserRuneInfo(id);
                // Compares RuneId rather than the slot ID, so two different IDs of the same rune
                // type count as duplicates; a rune missing from the list matches none.
                if (oldRuneInfo != null && newRuneInfo != null && oldRuneInfo.RuneId == newRuneInfo.RuneId)
                {
                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
                    {
                        Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
                        box.Init("相同符文", "dialog_sclose");
                    });

                    //can nnot equip same rune
                    return false;
                }
            }

            if (!equip && !m_UIRunePlaceElements[i].IsLock && !m_UIRunePlaceElements[i].IsEquipRune)
            {
                equip = true;
                pos = i;
            }
        }

        // When no unlocked slot is empty, nothing changes and the method returns false.
        if (equip)
        {
            m_UIRunePlaceElements[pos].setRuneID(id);
            m_dicEquipRunes[id] = pos;
        }
        return equip;
    }


    /// <summary>
    /// The map entry goes with the rune; clean() clears the map.
    /// </summary>
    public bool UnEquipRune(String id)
    {
        DebugLog.Log("UIRunePlaceMain->UnEquipRune: " + id.ToString());
        // An ID that EquipRune never placed, or that was already removed, logs a warning and
        // returns false.
        if (m_dicEquipRunes.ContainsKey(id))
        {
            m_UIRunePlaceElements[m_dicEquipRunes[id]].setRuneID(null);
            m_dicEquipRunes.Remove(id);
            return true;
        }

        DebugLog.LogWarning("UIRunePlaceMain->UnEquipRune err....");
        return false;
    }

    //set Lock Element
    public void setMaxEquipNum(int num)
    {
        // Clamps to the slot count. With 6 slots, 8 unlocks all 6, and 2 unlocks slots 0 and 1 and
        // locks slots 2 to 5; every slot touched is also emptied.
        m_32MaxEquipNum = num > m_UIRunePlaceElements.Length ? m_UIRunePlaceElements.Length : num;
        //更新
        int unlockNum = m_32MaxEquipNum;
        for (int i = 0; i < unlockNum; ++i )
        {
            m_UIRunePlaceElements[i].setLock(false);
        }

        if (unlockNum < m_UIRunePlaceElements.Length)
        {
            for (int i = unlockNum; i < m_UIRunePlaceElements.Length; ++i )
            {
                m_UIRunePlaceElements[i].setLock(true);
            }
        }
    }

    public void clean()
    {
        // Clears only the map; the slots keep their runes.
        m_dicEquipRunes.Clear();
    }

    public string[] GetEquipRunes()
    {
        if (m_32MaxEquipNum == 0)
        {
            return null;
        }

        // Empty slots stay null, so a max of 3 with slot 1 empty gives [id0, null, id2].
        string[] runes = new string[m_32MaxEquipNum];
        for (int i = 0; i < m_32MaxEquipNum; ++i)
        {
            if (m_UIRunePlaceElements[i].IsEquipRune)
            {
                runes[i] = m_UIRunePlaceElements[i].RuneID;
            }
        }

        return runes;
    }
}
