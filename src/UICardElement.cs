/*
 * Shows one owned card as a tile in a card list: the setCard overloads fill in the frame, name,
 * art, level, attack, HP, cost digits, evolution badge, stars, selection mark and lock mark from
 * the user's card record and the card database. The overloads chain upward. The four-argument form
 * runs the three-argument form and then redraws the badge and cost from its own evolution count.
 * The five-argument form runs the four-argument form and can swap the digit sprites for plain
 * labels. On a click, the tile proposes the opposite selection to m_OnGUIClickCardEquip and
 * records the choice in EditCardModel. It rolls the change back if the model then reports that
 * equipping is not allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICardElement : MonoBehaviour
{
	#region UI数据成员集
	public UISprite m_uisprCardBackground;
	public UITexture m_uitexCardTex;
	public UILabel m_labelAttack;
	public UILabel m_labelCost;
	public UILabel m_labelHP;
	public UILabel m_labelLevel;
	public UILabel m_labName;
	public StarNumManager m_StarNumManager;
    public UISprite m_uisprIsSelect;

    public Transform m_Transform_limit;
    public UILabel m_Label_Currentnum;
    public UILabel m_Label_Limit;
    public UILabel m_Label_Maxnum;

	#endregion
	#region 数据集
	/// <summary>
	/// User card id handed to setCard, exposed as ID and matched against the id carried by the
	/// equip messages. It is stored only after the user card record is found, so a failed lookup
	/// keeps the previous id.
	/// </summary>
	private string m_n32ID;
	private int m_n32Index;
	/// <summary>
	/// Selection state, kept in step with m_uisprIsSelect; OnClick offers its inverse to the equip
	/// delegate.
	/// </summary>
	private bool m_bIsSelect;

	#endregion
	#region 委托
	public OnGUIClickCardEquip		m_OnGUIClickCardEquip		= null;
	public OnGUISeeDetails			m_OnGUISeeDetails			= null;
	public CardLoop.CardLoopIWrapper m_CardLoopIWrapper			= null;
	#endregion
	#region 特效使用
	/// <summary>
	/// Triggers registered through SetCardTrigger, keyed by a caller-chosen id. CleanTrigger
	/// empties it without restoring the scale.
	/// </summary>
	private Dictionary<int, Transform> m_dictTrigger = new Dictionary<int, Transform>();
	private Transform m_TrsCardTrigger = null;
	private float m_n32MaxXLength;
	private Bounds m_bounds;
	private Vector2 m_vecCenterPos		= Vector2.zero;
	private Vector2 m_vecCenterSize		= Vector2.zero;
	private Vector2 m_vecBaseXY			= Vector2.zero;
	public Vector2 m_vecToXY			= Vector2.zero;
	public Vector2 m_vecAddXY			= new Vector2(10, 0);
	
	private Vector3 m_vecBaseScale		= new Vector3(0.5f, 0.5f, 1f);
	public Vector3 m_vcAddScale			= new Vector3(0.5f, 0.5f, 0f);
	public Vector3 m_vcToScale			= Vector3.one;

    public UISprite m_Sprite_cost0;
    public UISprite m_Sprite_cost1;
    public UISprite m_Sprite_cost2;
    public UISprite m_Sprite_level0;
    public UISprite m_Sprite_level1;
    public UISprite m_Sprite_level2;

    public Texture EvolveMax_Au;
    public Texture EvolveMax_Ag;
    public Texture EvolveMax_Cu;

    public UITexture m_EvolveBG;
    public UILabel m_EvolveTimes;

    public UISprite lockSprite;

	#endregion
    /// <summary>
    /// Database card id of the card last shown. It is set by the three-argument setCard and written
    /// to EditCardModel on a click.
    /// </summary>
    public string cardId;
    /// <summary>
    /// Copy limit parsed from the card's MaxInDeck. While it is 0 or less, showLimit draws nothing.
    /// </summary>
    public int maxNum;
    /// <summary>
    /// With showLabel set, the level and cost digit sprites are hidden and the plain labels are
    /// shown instead. The cost label holds the value the three-argument overload computed from the
    /// record's own Evolution, not from the Evolves argument.
    /// </summary>
    public void setCard(string id, int level, bool isSelect,int Evolves, bool showLabel)
    {
        setCard(id, level, isSelect, Evolves);
        if (lockSprite != null)
        {//事先初始卡牌解锁状态
            lockSprite.gameObject.SetActive(false);
        }

        if (showLabel)
        {//如果是酒馆里面的卡牌，不显示进化的实际费用
            m_Sprite_level2.gameObject.SetActive(false);
            m_Sprite_level1.gameObject.SetActive(false);
            m_Sprite_level0.gameObject.SetActive(false);
            m_labelLevel.gameObject.SetActive(true);


            m_Sprite_cost0.gameObject.SetActive(false);
            m_Sprite_cost1.gameObject.SetActive(false);
            m_Sprite_cost2.gameObject.SetActive(false);
            m_labelCost.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Runs the full three-argument fill first and then overrides the evolution badge and the cost
    /// digits using the Evolves argument in place of the record's Evolution. The record lookup is
    /// repeated here. If it fails, the tile is left with the badge hidden.
    /// </summary>
    public void setCard(string id, int level, bool isSelect, int Evolves)
    {
        setCard(id, level, isSelect);

        // Turns the lock mark off again, so after this overload the mark stays hidden even for a
        // card the three-argument call marked as locked.
        if (lockSprite != null)
        {//事先初始卡牌解锁状态
            lockSprite.gameObject.SetActive(false);
        }
        //进化次数小于0的不显示，前面还是要初始化
        m_EvolveBG.gameObject.SetActive(false);
        m_EvolveTimes.gameObject.SetActive(false);
        //获取当前卡牌实际费用MyCardInfo
        UserCardInfo myCardInfo = null;
        if (UserData.Instance.Cards != null)
        {
            myCardInfo = UserData.Instance.Cards.GetUserCardInfo(id);
        }
        else if (UserData.Instance.CardGroup != null)
        {
            myCardInfo = UserData.Instance.CardGroup.GetUserCardInfo(id);
        }
        if (myCardInfo == null)
        {
            DebugLog.LogError("usercardInfo == null---: " + id);
            return;
        }
        // The cost surcharge follows the evolution count. A count of 1 or 2 adds 1, 3 or 4 adds 2,
        // and 5 adds 3; for example, base cost 8 at evolution 3 becomes 10. A count above 5 shows
        // "Max" but matches none of the branches, so the cost and the badge texture stay
        // unchanged.
        CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(myCardInfo.CardId);
        int cost = cardInfo.Cost;
        if(Evolves > 0)
        {
            if (Evolves > 0)
            {
                m_EvolveTimes.gameObject.SetActive(true);
                m_EvolveTimes.text = "+" + Evolves.ToString();
                if (Evolves >= 5)
                {
                    m_EvolveTimes.text = "Max";
                }
            }
            m_EvolveBG.gameObject.SetActive(true);
            if (Evolves == 5)
            {
                m_EvolveBG.mainTexture = EvolveMax_Au;
                cost = cost + 3;
            }
            else if (Evolves == 4 || Evolves == 3)
            {
                m_EvolveBG.mainTexture = EvolveMax_Ag;
                cost = cost + 2;
            }
            else if (Evolves == 1 || Evolves == 2)
            {
                m_EvolveBG.mainTexture = EvolveMax_Cu;
                cost++;
            }
        }
        // A cost of 0 to 9 uses one digit sprite. A larger cost is split into characters: 10
        // becomes "num_1" and "num_0".
        if (cost <= 9)
        {
            m_Sprite_cost0.gameObject.SetActive(true);
            m_Sprite_cost1.gameObject.SetActive(false);
            m_Sprite_cost2.gameObject.SetActive(false);

            m_Sprite_cost0.spriteName = "num_" + cost;
        }
        else
        {
            m_Sprite_cost0.gameObject.SetActive(false);
            m_Sprite_cost1.gameObject.SetActive(true);
            m_Sprite_cost2.gameObject.SetActive(true);

            string strCost = cost.ToString();
            m_Sprite_cost1.spriteName = "num_" + strCost[0];
            m_Sprite_cost2.spriteName = "num_" + strCost[1];
        }
    }

    /// <summary>
    /// Shows the lock mark when cardLockList has the id stored by the last successful setCard.
    /// </summary>
    public void ShowLockOrUnLock() {
        if (lockSprite != null)
        {//事先初始卡牌解锁状态
            lockSprite.gameObject.SetActive(UserData.Instance.cardLockList.ContainsKey(m_n32ID));
        }
    }

	/// <summary>
	/// Does the full fill from the user card record. Cards is searched when it exists, and
	/// CardGroup only when Cards is null, not when Cards lacks the id. A missing record logs an
	/// error and returns, leaving the earlier contents on screen.
	/// </summary>
	public void setCard(string id, int level, bool isSelect)
	{
        if (lockSprite != null)
        {//事先初始卡牌解锁状态
            lockSprite.gameObject.SetActive(false);
        }
        // The copy-limit indicator starts hidden; showLimit has to be called after this to show
        // it.
        m_Transform_limit.gameObject.SetActive(false);
        UserCardInfo myCardInfo = null;
        if (UserData.Instance.Cards != null)
        {
            myCardInfo = UserData.Instance.Cards.GetUserCardInfo(id);
        }
        else if (UserData.Instance.CardGroup != null)
        {
            myCardInfo = UserData.Instance.CardGroup.GetUserCardInfo(id);
        }
        if (myCardInfo == null)
        {
            DebugLog.LogError("usercardInfo == null---: " + id);
            return;
        }
        // cardInfo is used in this block before the null check further down, so a missing database
        // entry fails here rather than at that early return.
        CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(myCardInfo.CardId);
        m_EvolveTimes.gameObject.SetActive(false);
        m_EvolveBG.gameObject.SetActive(false);

        if (lockSprite != null)
        {//事先初始卡牌解锁状态
            // The lock state here is keyed by the record's UserCardId.
            lockSprite.gameObject.SetActive(UserData.Instance.cardLockList.ContainsKey(myCardInfo.UserCardId));
		}
        //获取当前卡牌实际费用
        int cost = cardInfo.Cost;
        if (myCardInfo.Evolution > 0)
        {
            if (myCardInfo.Evolution > 0)
            {
                m_EvolveTimes.gameObject.SetActive(true);
                m_EvolveTimes.text = "+" + myCardInfo.Evolution.ToString();
                if (myCardInfo.Evolution >= 5)
                {
                    m_EvolveTimes.text = "Max";
                }
            }
            m_EvolveBG.gameObject.SetActive(true);
            if (myCardInfo.Evolution == 5)
            {
                m_EvolveBG.mainTexture = EvolveMax_Au;
                cost = cost + 3;
            }
            else if (myCardInfo.Evolution == 4 || myCardInfo.Evolution == 3)
            {
                m_EvolveBG.mainTexture = EvolveMax_Ag;
                cost = cost + 2;
            }
            else if (myCardInfo.Evolution == 1 || myCardInfo.Evolution == 2)
            {
                m_EvolveBG.mainTexture = EvolveMax_Cu;
                cost++;
            }
        }
        m_n32ID = id;
        if (cardInfo == null)
        {
            return;
        }
        cardId = cardInfo.CardId;
        // int.Parse throws if MaxInDeck is not a whole number.
        maxNum = int.Parse(cardInfo.MaxInDeck);
        m_uisprCardBackground.spriteName = CardDataBase.GetCardFrameMiddle(cardInfo.Race, level);
        m_labName.text = cardInfo.CardName;
        // Names longer than 12 characters are cut to their first 11 plus "..", so a 15-character
        // name is shown as 13 characters.
        if (m_labName.text.Length > 12)
        {
            m_labName.text = m_labName.text.Substring(0, 11) + "..";
        }

        m_labelLevel.text = level.ToString();

        // The level is drawn with digit sprites, and the label stays hidden unless the
        // five-argument overload switches it back on.
        m_labelLevel.gameObject.SetActive(false);

        // Levels 1 to 9 use one sprite. From 10 up, the first two characters are used, so level 12
        // shows "num_1" and "num_2".
        if (level <= 9)
        {
            m_Sprite_level2.gameObject.SetActive(false);
            m_Sprite_level1.gameObject.SetActive(false);
            m_Sprite_level0.gameObject.SetActive(true);

            m_Sprite_level0.spriteName = "num_" + level;
        }
        else
        {
            m_Sprite_level2.gameObject.SetActive(true);
            m_Sprite_level1.gameObject.SetActive(true);
            m_Sprite_level0.gameObject.SetActive(false);

            string strLevel = level.ToString();
            m_Sprite_level1.spriteName = "num_" + strLevel[0];
            m_Sprite_level2.spriteName = "num_" + strLevel[1];

        }

        // The attack and HP arrays are indexed directly by level, so each must hold more than
        // level entries or an index exception is thrown.
        m_labelAttack.text = cardInfo.AttackArray[level].ToString();
        m_labelHP.text = cardInfo.HpArray[level].ToString();

        // This text is immediately overwritten with cost below, so the label ends up showing the
        // adjusted cost.
        m_labelCost.text = cardInfo.Cost.ToString();//进化费用
        m_labelCost.gameObject.SetActive(false);


        m_labelCost.text = cost.ToString();//实际费用
        if (cost <= 9)
        {
            m_Sprite_cost0.gameObject.SetActive(true);
            m_Sprite_cost1.gameObject.SetActive(false);
            m_Sprite_cost2.gameObject.SetActive(false);

            m_Sprite_cost0.spriteName = "num_" + cost;
        }
        else
        {
            m_Sprite_cost0.gameObject.SetActive(false);
            m_Sprite_cost1.gameObject.SetActive(true);
            m_Sprite_cost2.gameObject.SetActive(true);

            string strCost = cost.ToString();
            m_Sprite_cost1.spriteName = "num_" + strCost[0];
            m_Sprite_cost2.spriteName = "num_" + strCost[1];
        }

		m_StarNumManager.setStarNum(cardInfo.Star);

		m_uisprIsSelect.gameObject.SetActive(isSelect);


		m_bIsSelect = isSelect;

		// The tile must have a parent. The list wrapper is copied only when that parent carries a
		// CardLoop.
		CardLoop cardLoop = transform.parent.GetComponent<CardLoop>();

		if( cardLoop != null )
		{
			m_CardLoopIWrapper = cardLoop.m_CardLoopIWrapper;
		}

		// The card art is assigned later, in the load callback. An asset that is not a Texture
		// clears the image.
		ResourceSystem.Load(Common.GetCardImgPath(cardInfo.CardId), delegate (UnityEngine.Object asset) {

			m_uitexCardTex.mainTexture =   asset as Texture;
		});

	}

	/// <summary>
	/// Only logs the pause state; neither branch does anything further.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		DebugLog.Log("OnApplicationPause = " + pause);
		if (pause)
		{//暂停之前
			return;
		}
	}

	#region 缩放特效接口
	public void CleanTrigger()
	{
		m_dictTrigger.Clear();
	}
	#endregion
	public void hideLimit()
    {
        m_Transform_limit.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the indicator first. It stays hidden when curr is 0 or maxNum is not positive. For
    /// maxNum 3 and curr 2, it shows "2" and "/3", and the current count takes the other colour
    /// once curr equals maxNum.
    /// </summary>
    public void showLimit(int curr)
    {
		
        m_Transform_limit.gameObject.SetActive(false);

        if (curr == 0)
        {
            return;
        }else{
			if(maxNum>0){
        		m_Transform_limit.gameObject.SetActive(true);
		        m_Label_Maxnum.text = "/" + maxNum.ToString();
				m_Label_Currentnum.text = curr.ToString();
		        // The caption is a localized UI string looked up by key, followed by ": ".
		        m_Label_Limit.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("卡牌限制") + ": ";
		        if (curr == maxNum)
		        {
					m_Label_Currentnum.color = new Color(255,0,0);
		        }
		        else
		        {
					m_Label_Currentnum.color = new Color(255,255,255);
		        }
			}
		}	
    }
	/// <summary>
	/// A null trigger removes the entry for id, and removing id 0 also resets the tile's scale to
	/// m_vecBaseScale (0.5, 0.5, 1). A non-null trigger adds the entry or replaces the one already
	/// under that id. Removing an id that is absent does nothing.
	/// </summary>
	public void SetCardTrigger(Transform cardtrigger,bool chgPos,int id)
	{
		if (cardtrigger == null)
		{//Remove
			if (m_dictTrigger.ContainsKey(id))
			{//Remove
				if (id==0)
				{//放大动画
					transform.localScale	= m_vecBaseScale;
				}
				
				m_dictTrigger.Remove(id);
			}
		}
		else
		{
			m_dictTrigger[id] = cardtrigger;
		}
	}




	#region 回调函数
	/// <summary>
	/// Closes any detail view first. The equip delegate then decides whether the proposed new state
	/// is accepted.
	/// </summary>
	void OnClick()
	{
		if (m_OnGUISeeDetails != null)
		{
			m_OnGUISeeDetails( false );
		}
		if (m_OnGUIClickCardEquip != null)
		{
			// On acceptance, the flip is recorded in EditCardModel and getFindCardNum is run. If
			// the model then reports equipCard as false, the selection is flipped back and the
			// delegate is called again with the restored state. For example, an unselected card
			// returns to unselected and the delegate receives false.
			if (m_OnGUIClickCardEquip.Invoke(ID, !m_bIsSelect))
			{
                m_bIsSelect = !m_bIsSelect;
                m_uisprIsSelect.gameObject.SetActive(m_bIsSelect);
                EditCardModel.Instance.currentEquipId = m_n32ID;

                EditCardModel.Instance.currentEquipCardId = cardId;
                EditCardModel.Instance.currentEquipStauts = m_bIsSelect;
                EditCardModel.Instance.getFindCardNum();
                if(!EditCardModel.Instance.equipCard)
                {
                    m_bIsSelect = !m_bIsSelect;
                    m_uisprIsSelect.gameObject.SetActive(m_bIsSelect);
                    m_OnGUIClickCardEquip.Invoke(ID, m_bIsSelect);
                    UISystem.Instance.BroadcastMessage("ShowEffect");
                }
			}
		}
        // Whether or not a delegate is set, the click reaches the parents and the effect refresh
        // only while the model's equipCard flag is true.
        if(EditCardModel.Instance.equipCard)        
        {
            SendMessageUpwards("OnClickCard",transform, SendMessageOptions.DontRequireReceiver);
            UISystem.Instance.BroadcastMessage("ShowEffect");
        }
	}
	void OnPress(bool pressed)
	{
	}
	/// <summary>
	/// Dragging closes any detail view, the same as a click.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if (m_OnGUISeeDetails != null)
		{
			m_OnGUISeeDetails( false );
		}
	}
	/// <summary>
	/// Message handler that forces selection on only for the tile whose id matches; other tiles are
	/// left alone. id must not be null.
	/// </summary>
	void OnGUIUpCardEquip(string id)
	{
		if (id.Equals(m_n32ID))
		{
			m_bIsSelect = true;
			m_uisprIsSelect.gameObject.SetActive(m_bIsSelect);
            UISystem.Instance.BroadcastMessage("ShowEffect");
		}
	}

	void OnGUIDownCardEquip(string id)
	{
		if (id.Equals(m_n32ID))
		{
			m_bIsSelect = false;
			m_uisprIsSelect.gameObject.SetActive(m_bIsSelect);
            UISystem.Instance.BroadcastMessage("ShowEffect");
		}
	}
	#endregion
	public string ID{get{return m_n32ID;}}
	#region 回调委托
	/// <summary>
	/// Returns whether the requested equip state is accepted; OnClick changes the selection only on
	/// true.
	/// </summary>
	public delegate bool OnGUIClickCardEquip(string id, bool isEquip);
	public delegate void OnGUISeeDetails(bool bShow);
	#endregion
}
