/*
 * Displays one card slot of the group view as locked, empty, or filled with an owned card's frame,
 * name, level, attack, HP, stars and image. It exposes the slot's card id and cost through
 * read-only properties. setLock and setCardID set the state. Clicking a filled slot opens the card
 * details, whose first button sends OnGUIShowGroupSet upward, and UICardGroup answers that by
 * opening the card editor.
 */
using UnityEngine;

public class UICardGroupElement : MonoBehaviour 
{
	//sprite
	public UISprite m_uisprCardBackground = null;

	//other
	public GameObject m_objCardLock = null;
    public GameObject m_objCardLock_sprite = null;
	public GameObject m_objCardUnLock = null;
    public UITexture m_uitexCardTex = null;
    public UILabel m_labelNextLevel = null;
    public StarNumManager m_StarNumManager = null;

	//数据
    public UILabel m_labelName = null;
    public UILabel m_labelAttack = null;
    public UILabel m_labelHP = null;
    public UILabel m_labelLevel = null;
    private string m_n32ID = null;
    private int m_n32Pos = -1;
    private bool m_bEquipRune = false;
    private bool m_bIsLock = true;//卡牌栏的开启与关闭
    private int m_n32Cost = 0;
    public Texture EvolveMax_Au = null;
    public Texture EvolveMax_Ag = null;
    public Texture EvolveMax_Cu = null;
    public UITexture m_EvolveBG = null;
    #region 界面函数
    /// <summary>
    /// Locks or frees the slot and clears any card. When bLock is false, the slot shows as empty
    /// without the lock sprite.
    /// </summary>
    public void setLock(bool bLock)
    {
        m_bIsLock = bLock;
        m_objCardLock.SetActive(true);
        m_objCardUnLock.SetActive(false);
        m_labelNextLevel.gameObject.SetActive(false);
        m_objCardLock_sprite.SetActive(m_bIsLock);
        m_bEquipRune = false;
        m_n32ID = null;
        m_n32Cost = 0;
    }
    public void SetNextLevel(int level)
    {
        m_labelNextLevel.gameObject.SetActive(true);
        m_labelNextLevel.text = "Lv." + level.ToString();
    }
    /// <summary>
    /// A locked slot is unlocked first. An empty id, or an id with no owned-card record, leaves an
    /// empty slot with id null and cost 0.
    /// </summary>
    public void setCardID(string id)
    {
        if (m_bIsLock)
            setLock(false);
        if (string.IsNullOrEmpty(id))
        {
            m_objCardLock.SetActive(true);
            m_objCardUnLock.SetActive(false);
            m_labelNextLevel.gameObject.SetActive(false);
            m_objCardLock_sprite.SetActive(false);
            m_bEquipRune = false;
            m_n32ID = null;
            m_n32Cost = 0;
            return;
        }
        
        m_objCardLock.SetActive(false);
        m_objCardUnLock.SetActive(true);
        m_bEquipRune = true;
        m_n32ID = id;
        m_EvolveBG.gameObject.SetActive(false);
        UserCardInfo userCardInfo = UserData.Instance.CardGroup.GetUserCardInfo(m_n32ID);
        // With no owned-card record the slot is emptied.
        if (userCardInfo == null)
        {
            setCardID(null);
            return;
        }
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(userCardInfo.CardId);
        
        if(info != null)
        {
            // Evolution picks the frame texture: 1–2 Cu, 3–4 Ag, 5 Au. At 0 the frame stays
            // hidden.
            if (userCardInfo.Evolution > 0)
            {
                m_EvolveBG.gameObject.SetActive(true);
                if (userCardInfo.Evolution == 5)
                {
                    m_EvolveBG.mainTexture = EvolveMax_Au;
                }
                else if (userCardInfo.Evolution == 4 || userCardInfo.Evolution == 3)
                {
                    m_EvolveBG.mainTexture = EvolveMax_Ag;
                }
                else if (userCardInfo.Evolution == 1 || userCardInfo.Evolution == 2)
                {
                    m_EvolveBG.mainTexture = EvolveMax_Cu;

                }
            }
            m_uisprCardBackground.spriteName = CardDataBase.GetCardFrameSmall(info.Race, 0);
            m_labelName.text = info.CardName;
            // For zh_cn, 2-, 3- and 4-character names are padded with spaces by length. Other
            // languages wrap at width 95.
            if (Singleton<LanguageSystem>.Instance.CurrentLanguage.ToLower() == "zh_cn")
            {
                if (info.CardName.Length == 3)
                    m_labelName.text = info.CardName + "      ";
                else if (info.CardName.Length == 4)
                    m_labelName.text = info.CardName + "   ";
                else if( info.CardName.Length == 2)
                    m_labelName.text = info.CardName + "           ";
            }
            else
                m_labelName.lineWidth = 95;
            m_labelLevel.text = userCardInfo.Level.ToString();
            // Stats are read at the card's level, so Level has to be a valid index into
            // AttackArray and HpArray.
            m_labelAttack.text = "AT:" + info.AttackArray[userCardInfo.Level];
            m_labelHP.text = "HP:" + info.HpArray[userCardInfo.Level];
            m_StarNumManager.setStarNum(info.Star);
            
            // The image is set when the load callback runs, which may be after this method
            // returns.
            ResourceSystem.Load(Common.GetCardImgPath(info.CardId),delegate(Object asset)
            {
                m_uitexCardTex.mainTexture = asset as Texture;

            });
        }
        else
        {
            // For an unknown card the slot is blanked, but the id stays set.
            Debug.LogWarning("cardInfo not find : "+userCardInfo.CardId);
            m_uisprCardBackground.spriteName = null;
            m_uitexCardTex.mainTexture = null;
            m_labelName.text = string.Empty;
            m_labelLevel.text = "0";
            m_labelAttack.text = "0";
            m_labelHP.text = "0";
            m_StarNumManager.setStarNum(0);
            m_n32Cost = 0;
            return;
        }
        // Cost rises with evolution: +1 at 1–2, +2 at 3–4, +3 at 5. For example, base 4 at
        // evolution 3 gives 6.
        if (userCardInfo.Evolution == 1 || userCardInfo.Evolution == 2)
        {
            m_n32Cost = info.Cost + 1;
        }
        else if (userCardInfo.Evolution == 3 || userCardInfo.Evolution == 4)
        {
            m_n32Cost = info.Cost + 2;
        }
        else if (userCardInfo.Evolution == 5)
        {
            m_n32Cost = info.Cost + 3;
        }
        else
        {
            m_n32Cost = info.Cost;
        }
    }
    /// <summary>
    /// Only filled slots react to a click.
    /// </summary>
    private void OnClick()
    {
        if (!string.IsNullOrEmpty(m_n32ID))
        {
            TiptopCardDetails.CreateCardID(m_n32ID, "round_peizhikapai", "round_queding", delegate(string id, int btnid)
            {
                if (btnid == 0)
                    SendMessageUpwards("OnGUIShowGroupSet");
            }); 
        }
       
    }
    #endregion
    #region 属性函数
    public string CardID
    {
        get
        {
            return m_n32ID;
        }
    }
    public int CardCost
    {
        get
        {
            return m_n32Cost;
        }
    }
    public int Pos
    {
        set
        {
            m_n32Pos = value;
        }
        get
        {
            return m_n32Pos;
        }
    }
    //self
    public bool IsEquipRune
    {
        // True only while setCardID holds a card id.
        get
        {
            return m_bEquipRune;
        }
    }
    public bool IsLock
    {
        get
        {
            return m_bIsLock;
        }
    }
    #endregion
}
