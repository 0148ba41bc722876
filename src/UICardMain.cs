/*
 * Drives a row of card slots: every slot starts locked with its index, setMaxEquipNum unlocks the
 * first slots up to the allowed count, and EquipCard places each card into the first unlocked
 * empty slot. The total cost of placed cards is kept in the static m_nowNum and shown on the
 * linked UICardUserInfo as "total/LeaderShip". m_nowNum and m_isZero are static, so UICardUserInfo
 * also reads or resets them. EquipCard finds a slot only after setMaxEquipNum has unlocked one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UICardMain : MonoBehaviour
{
	public static int m_nowNum = 0;
	/// <summary>
	/// Maps a card id to the slot index it was placed in. Equipping the same id again overwrites
	/// the entry with the newer slot.
	/// </summary>
	private Dictionary<string, int> m_dicEquipCards = new Dictionary<string, int>();
	private int m_32MaxEquipNum;
	public UICardGroupElement[] m_UICardGroupElements;
	public UICardUserInfo userInfo;

	private void Start()
	{
		for (int i = 0; i < m_UICardGroupElements.Length; i++)
		{
			m_UICardGroupElements[i].setLock(true);
			m_UICardGroupElements[i].Pos = i;
		}
	}

	public void Clear()
	{
		m_nowNum = 0;
	}

	/// <summary>
	/// Set by ClearInfo. While it is true, UICardUserInfo.updateAck shows zero attack and energy.
	/// </summary>
	public static  bool m_isZero = false;

	public void ClearInfo()
	{
		m_isZero = true;
		m_nowNum = 0;
		userInfo.Cost = m_nowNum + "/" + UserData.Instance.Info.LeaderShip;
	}
    
    public void EquipCard(string id)
    {
        // First-fit search. For example, if slots 0 and 1 are filled and slot 2 is unlocked and
        // empty, the card goes into slot 2 and that slot's CardCost is added to the total.
        for (int i = 0; i < m_UICardGroupElements.Length; i++)
        {
            if (!m_UICardGroupElements[i].IsLock
                && !m_UICardGroupElements[i].IsEquipRune)
            {
                m_UICardGroupElements[i].setCardID(id);
                m_dicEquipCards[id] = i;
                m_nowNum += m_UICardGroupElements[i].CardCost;
                userInfo.Cost = m_nowNum + "/" + UserData.Instance.Info.LeaderShip;
                return;
            }
        }
        // Reached when every slot is locked or filled. The card is not placed and the cost is
        // unchanged.
        DebugLog.LogWarning("UICardMain->EquipRune err...." + id);
        return;
    }

    public void UnEquipCard(string id)
    {
        // Only ids recorded by EquipCard can be cleared. The slot is emptied by giving it a null
        // id.
        if (m_dicEquipCards.ContainsKey(id))
        {
            m_UICardGroupElements[m_dicEquipCards[id]].setCardID(null);
        }
        else
        {
            DebugLog.LogError("UICardMain->UnEquipRune err....");
        }
    }

	public void setMaxEquipNum(int num, int nextLevel)
	{
		m_32MaxEquipNum = num;
		// Clamps to the slot count. With 6 slots, num 8 gives end 6 and unlocks them all. num 3
		// unlocks slots 0 to 2, locks 3 to 5, and slot 3 shows nextLevel.
		int end = num > m_UICardGroupElements.Length ? m_UICardGroupElements.Length : num;
		for (int i = 0; i < end; i++)
		{
			if (m_UICardGroupElements[i].IsLock)
			{
				m_UICardGroupElements[i].setLock(false);
			}
		}
		
		// The unlock effect needs the stored tag level to be below the player level. Because the
		// tag level is then set to the current level, later calls at the same level skip the
		// effect. The effect is also skipped when the slot count for the previous level equals
		// num.
		if (end > 0 && UserData.Instance.m_n32TagLevel_Card < UserData.Instance.Info.Level)
		{
			int index = UserInfo.CardSlotThatLevel(UserData.Instance.Info.Level-1);
			if (index != num)
			{
				Effect.Create("fx_ui_unclock", delegate(Effect effect)
                 {
					effect.transform.parent = m_UICardGroupElements[end-1].transform;
					effect.transform.localPosition =Vector3.zero;
				});
			}
		}
		UserData.Instance.m_n32TagLevel_Card = UserData.Instance.Info.Level;
		if (end < m_UICardGroupElements.Length)
		{
			for (int i = end; i < m_UICardGroupElements.Length; i++)
			{
				m_UICardGroupElements[i].setLock(true);
			}
			// end is below the slot count here, so this is the first still-locked slot; it shows
			// the level at which it opens.
			m_UICardGroupElements[end].SetNextLevel(nextLevel);
		}
	}
    
    public void cleanEquipCards()
    {
        // Only locks the slots. Card ids, the dictionary and m_nowNum are left as they are.
        for (int i = 0; i < m_UICardGroupElements.Length; i++)
        {
            m_UICardGroupElements[i].setLock(true);
        }
    }
}
