/*
 * Manages the row of deck slots and the deck's leadership cost. Init locks every slot, numbers
 * them and reads the leadership limit. setMaxEquipNum then unlocks the first slots, so it has to
 * run after Init. EquipCard puts an id in the first unlocked empty slot and adds that slot's cost.
 * UnEquipCard reverses this through an id-to-slot map. The cost label turns red whenever the
 * current cost exceeds the limit.
 */
using UnityEngine;
using System.Collections.Generic;
public class UICardPlaceMain : MonoBehaviour
{
	/// <summary>
	/// Number of unlocked slots, clamped to the slot array length. It is 0 until setMaxEquipNum
	/// runs, so the lookups and GetEquipCards see no slots before then.
	/// </summary>
	int m_32MaxEquipNum;
	//卡牌
	public UICardPlaceElement[] m_UICardPlaceElements;
	/// <summary>
	/// Maps a user card id to the index of the slot holding it, so unequip finds the slot without a
	/// scan.
	/// </summary>
	Dictionary<string, int> m_dicEquipCards = new Dictionary<string, int>();

	//卡牌价值
	private int m_n32NowCost;
	/// <summary>
	/// Leadership limit from UserData.Info; it stays 0 if Info is not loaded.
	/// </summary>
	private int m_n32AllCost;
	public UILabel m_uilabNowCost;
	public UILabel m_uilabAllCost;

	public void Init()
	{
        // Registers FindCardNum as EditCardModel's copy-count callback.
        EditCardModel.Instance.findNum = FindCardNum;
		
        for (int i = 0; i < m_UICardPlaceElements.Length; i++)
        {
            m_UICardPlaceElements[i].setLock(true, true);
            m_UICardPlaceElements[i].Pos = i;
        }

		m_n32NowCost = 0;
		m_uilabNowCost.text = m_n32NowCost.ToString();
		if (UserData.Instance.Info != null)
		{
			m_n32AllCost = UserData.Instance.Info.LeaderShip;
			m_uilabAllCost.text = m_n32AllCost.ToString();
		}
		if (m_n32NowCost > m_n32AllCost)
		{
			m_uilabNowCost.color = Color.red;
		}
		else
		{
			m_uilabNowCost.color = Color.white;
		}
	}
	/// <summary>
	/// 卡牌匹配
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public bool FindCard(string id)
	{
        for (int i = 0; i < m_32MaxEquipNum; i++)
        {
            if (!m_UICardPlaceElements[i].IsLock && m_UICardPlaceElements[i].IsEquipCard)
            {
                if (m_UICardPlaceElements[i].CardID == id)
                {
                    return true;                  
                }
            }
        }
		return false;
	}

    /// <summary>
    /// Counts by database card id rather than user card id, so two different owned copies of one
    /// card give 2.
    /// </summary>
    public int FindCardNum(string id)
    {
        int count = 0;
        for (int j = 0; j < m_32MaxEquipNum; j++)
        {

            if (!m_UICardPlaceElements[j].IsLock && m_UICardPlaceElements[j].IsEquipCard)
            {
                if (m_UICardPlaceElements[j].BaseCardId == (id).ToString())
                {
                    count = count + 1;
                }
            }
        }
        return count;
    }

	/// <summary>
	/// 装备卡牌
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public bool EquipCard(string id)
	{
        for (int i = 0; i < m_UICardPlaceElements.Length; i++)
        {
            if (!m_UICardPlaceElements[i].IsLock && !m_UICardPlaceElements[i].IsEquipCard)
            {
                m_UICardPlaceElements[i].setCardID(id);
                

                m_dicEquipCards[id] = i;

                m_n32NowCost += m_UICardPlaceElements[i].CardCost;
                m_uilabNowCost.text = m_n32NowCost.ToString();

                if (m_n32NowCost > m_n32AllCost)
                {
                    m_uilabNowCost.color = Color.red;
                }
                else
                {
                    m_uilabNowCost.color = Color.white;
                   
                }
                return true;
            }
        }
        DebugLog.LogWarning("UICardPlaceMain->EquipCard err....");
		return false;
	}


	/// <summary>
	/// 卸下卡牌
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public bool UnEquipCard(string id)
	{
        // The entry is removed with the card, so a second unequip of the same id finds nothing.
        // The cost is subtracted before setCardID(null) clears it.
        if (m_dicEquipCards.ContainsKey(id))
        {
            m_n32NowCost -= m_UICardPlaceElements[m_dicEquipCards[id]].CardCost;
            m_uilabNowCost.text = m_n32NowCost.ToString();

            if (m_n32NowCost > m_n32AllCost)
            {
                m_uilabNowCost.color = Color.red;
            }
            else
            {
                m_uilabNowCost.color = Color.white;
            }
            m_UICardPlaceElements[m_dicEquipCards[id]].setCardID(null);
            m_dicEquipCards.Remove(id);

            return true;
        }

        DebugLog.LogWarning("UICardPlaceMain->UnEquipCard err....");

        return false;
	}


    /// <summary>
    /// If num is larger than the array it is clamped: with 8 slots, 10 becomes 8. With num 5, slots
    /// 0 to 4 are unlocked and 5 to 7 locked, and slot 5 gets nextLevel. The clean setLock empties
    /// each slot, which is why the current cost restarts at 0.
    /// </summary>
    public void setMaxEquipNum(int num, int nextLevel)
    {
        m_32MaxEquipNum = num > m_UICardPlaceElements.Length ? m_UICardPlaceElements.Length : num;
        m_n32NowCost = 0;
        int index = m_32MaxEquipNum;
        for (int i = 0; i < index; i++)
        {
            m_UICardPlaceElements[i].setLock(false, true);
        }
        if (index < m_UICardPlaceElements.Length)
        {
            for (int i = index; i < m_UICardPlaceElements.Length; i++)
            {
                m_UICardPlaceElements[i].setLock(true, true);
            }
            m_UICardPlaceElements[index].SetNextLevel(nextLevel);
        }
        m_uilabNowCost.text = m_n32NowCost.ToString();

        if (m_n32NowCost > m_n32AllCost)
        {
            m_uilabNowCost.color = Color.red;
        }
        else
        {
            m_uilabNowCost.color = Color.white;
           
        }
    }


	/// <summary>
	/// Returns null when no slots are unlocked. Otherwise each array position matches a slot, and
	/// empty slots stay null.
	/// </summary>
	public string[] GetEquipCards()
	{
		if (m_32MaxEquipNum == 0)
		{
			return null;
		}
		string[] cards = new string[m_32MaxEquipNum];
		for (int i = 0; i < m_32MaxEquipNum; i++)
		{
			
			if (m_UICardPlaceElements[i].IsEquipCard)
			{
				cards[i] = m_UICardPlaceElements[i].CardID;
			}
		}
		return cards;
	}

	#region Get 
	public int NowCost { get { return m_n32NowCost; } }
	public int AllCost { get { return m_n32AllCost; } }
	#endregion
}
