/*
 * Represents one deck slot with three visible states. A locked slot shows the lock head. An
 * unlocked empty slot shows the card head without its details. A filled slot shows the head with
 * details, stars, wait text and portrait. setLock with clean resets the slot to locked or empty.
 * setCardID fills it, or empties it for a null or empty id, and computes the evolution-adjusted
 * CardCost. A click on a filled slot opens the card detail popup, and choosing button 0 asks the
 * parents to unequip the card.
 */
using UnityEngine;
using System;

public class UICardPlaceElement : MonoBehaviour
{
	#region UI数据成员集
	public GameObject m_objCardHead;
	public GameObject m_objCardHeadMsg;
	public GameObject m_objLockHead;

	public UITexture m_uitexCardTex;
	public UILabel m_labelNextLevel;
	public UILabel m_labelTimeWait;
	public StarNumManager m_StarNumManager;
	#endregion
	#region 数据成员集
	private string m_n32ID;
	private int m_n32Cost;
	private bool m_bEquipCard;
    /// <summary>
    /// Slot index, -1 until assigned; UICardPlaceMain.Init sets it to the array position.
    /// </summary>
    private int m_n32Pos = -1;
    /// <summary>
    /// Database id of the card held, which UICardPlaceMain.FindCardNum compares to count copies of
    /// the same card.
    /// </summary>
    public string BaseCardId;	
	bool m_bIsLock = true;
	#endregion
    /// <summary>
    /// With clean false, only the flag changes and nothing on screen or in the slot's data is
    /// touched.
    /// </summary>
    public void setLock(bool bLock, bool clean)
    {
        m_bIsLock = bLock;
        if (clean)
        {
            m_objLockHead.SetActive(m_bIsLock);
            if (!m_bIsLock)
            {
                m_objCardHead.SetActive(true);
                m_objCardHeadMsg.SetActive(false);
            }
            else
            {
                m_objCardHead.SetActive(false);
            }
            m_labelNextLevel.gameObject.SetActive(false);
            m_StarNumManager.gameObject.SetActive(false);
            m_bEquipCard = false;
            m_n32ID = null;
            m_n32Cost = 0;
        }
    }

    public void SetNextLevel(int level)
    {

    }

	/// <summary>
	/// A locked slot is unlocked and cleared first, so any setCardID call opens the slot.
	/// </summary>
	public void setCardID(string id)
	{
		if (m_bIsLock)
		{
			setLock(false, true);
		}

		if (String.IsNullOrEmpty(id))
		{
			m_objCardHead.SetActive(true);
			m_objCardHeadMsg.SetActive(false);
			m_StarNumManager.gameObject.SetActive(false);
			m_bEquipCard = false;
			m_n32ID = null;
			m_n32Cost = 0;
			return;
		}
		// With neither card collection loaded, the call returns and leaves the slot as it was.
		if( UserData.Instance.CardGroup == null && UserData.Instance.Cards == null )
		{
			return;
		}
		m_objCardHead.SetActive(true);
		m_objCardHeadMsg.SetActive(true);
		m_bEquipCard = true;
		m_n32ID = id;
		UserCardInfo myCardInfo = null;
		// CardGroup is searched first, and Cards only when that lookup finds nothing.
		if (UserData.Instance.CardGroup != null)
		{
			myCardInfo = UserData.Instance.CardGroup.GetUserCardInfo(m_n32ID);
        }
		if (myCardInfo == null && UserData.Instance.Cards != null)
		{
			myCardInfo = UserData.Instance.Cards.GetUserCardInfo(m_n32ID);
		}
		if (myCardInfo == null)
		{
			DebugLog.LogError("usercardInfo == null---: " + m_n32ID);
		}
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(myCardInfo.CardId);
		BaseCardId = cardInfo.CardId;
        // Evolution 1 or 2 adds 1 to the cost, 3 or 4 adds 2, and 5 adds 3; 0 or any other value
        // keeps the base cost. For example, base 4 at evolution 5 gives 7.
        if (myCardInfo.Evolution == 1 || myCardInfo.Evolution == 2)
        {
            m_n32Cost = cardInfo.Cost + 1;
        }
        else if (myCardInfo.Evolution == 3 || myCardInfo.Evolution == 4)
        {
            m_n32Cost = cardInfo.Cost + 2;
        }
        else if (myCardInfo.Evolution == 5)
        {
            m_n32Cost = cardInfo.Cost + 3;
        }
        else
        {
            m_n32Cost = cardInfo.Cost;
        }
		m_StarNumManager.gameObject.SetActive(true);
		m_StarNumManager.setStarNum(cardInfo.Star);

		m_labelTimeWait.text = cardInfo.Wait;

		ResourceSystem.Load(Common.GetCardHeadPath(cardInfo.CardId), delegate (UnityEngine.Object asset) {

			m_uitexCardTex.mainTexture = asset as Texture;
		});
	}

	void OnApplicationPause(bool pause)
	{
		DebugLog.Log("OnApplicationPause = " + pause);
		if (pause)
		{//暂停之前
			return;
		}
	}

	#region 回调函数
	/// <summary>
	/// Only a filled slot whose record is found in Cards, or in CardGroup when Cards is null, opens
	/// the popup.
	/// </summary>
	void OnClick()
	{
		if (!String.IsNullOrEmpty(m_n32ID))
		{
			UserCardInfo myCardInfo = null;
			if (UserData.Instance.Cards != null)
			{
				myCardInfo = UserData.Instance.Cards.GetUserCardInfo(m_n32ID);
			}
			else if (UserData.Instance.CardGroup != null)
			{
				myCardInfo = UserData.Instance.CardGroup.GetUserCardInfo(m_n32ID);
			}
			if (myCardInfo != null)
			{
				TiptopCardDetails.CreateCardID(
					m_n32ID, "round_xiexia", "round_queding", 
					delegate (string id, int btnid) {

					// The callback reads m_n32ID when the button is pressed, not when the popup
					// opened. RequireReceiver makes Unity log an error if no parent handles the
					// message.
					if (btnid == 0)
					{
						SendMessageUpwards("OnGUIUnEquipCard", m_n32ID, SendMessageOptions.RequireReceiver);
					}
				});
			}
		}
	}
	#endregion

	public string CardID { get { return m_n32ID; } }

    public int CardCost { get { return m_n32Cost; } }

    public int Pos
    {
        get { return m_n32Pos; }
        set { m_n32Pos = value; }
    }
	public bool IsEquipCard { get { return m_bEquipCard; } }

	public bool IsLock { get { return m_bIsLock; } }
}
