/*
 * Fills a card tooltip panel from the card database entry for one id and level. It shows the name,
 * the level and cost as digit sprites, attack and HP for that level, a race background and marker,
 * skill icons, an outer text panel with experience progress and skill descriptions, and the card
 * image. The four- and three-argument setCardID overloads do the main fill. The six-argument one
 * runs the four-argument one and then redraws the cost with an evolution bonus. setCardSkill and
 * setOutside destroy their earlier child objects before rebuilding, so repeated calls on a reused
 * panel replace its content rather than add to it.
 */
using UnityEngine;

public class TipCardMsg : MonoBehaviour {
	public UISprite m_uisprCardBackground;
	public UITexture m_CardMaxBg;
	public UITexture m_uitexCardTex;
	public UILabel m_labelNextLevel;
	public UILabel m_labelTimeWait;
	public StarNumManager m_StarNumManager;

	public UILabel m_labelName;
	public UILabel m_labelAttack;
	public UILabel m_labelHP;
	public UILabel m_labelLevel;
	public UILabel m_labelCost;

	public GameObject m_Skills;
	/// <summary>
	/// Gap added after each skill text entry when addOutsideSkill moves the running height down.
	/// </summary>
	public float m_f32OffHeight = 10.0f;
	/// <summary>
	/// Vertical step between skill icons: icon n is placed at y = 41 * n, so the third icon (n = 2)
	/// sits at y = 82.
	/// </summary>
	private float m_f32Height = 41.0f;
	public GameObject m_SkillElement;
	public GameObject m_SkillTxts;
	public GameObject m_skillTxtElement;
	public GameObject m_skillTxtElementAR;
    public UISprite m_uisprExpRed;
	public UILabel m_labeExpNum;
	public UILabel m_labeOutLevel;
	public UILabel m_labeOutName;
	public StringIDLabel m_OutCardRace;
	public StringIDLabel m_Stxt1;
	public GameObject m_ExpFrame;
	

	public UISprite m_Cost1;
	public UISprite m_Cost1_1;
	public UISprite m_Cost1_2;

	public UISprite m_Level1;
	public UISprite m_Level1_1;
	public UISprite m_Level1_2;

   
   	public Texture EvolveMax_Au;
	public Texture EvolveMax_Ag;
	public Texture EvolveMax_Cu;
	public UITexture m_EvolveBG;
	public UILabel m_EvolveNum;
	public UILabel m_EvolveTimes;
    /// <summary>
    /// Counts icons placed since setCardSkill last reset it. addSkillIcon raises it only when the
    /// skill data is found, so an unknown id leaves no gap.
    /// </summary>
    private int m_n32SkillNum = 0;
	private int m_n32ID;

		public Texture CardMax_MoShen;
		public Texture CardMax_HuoShan;
		public Texture CardMax_SenLin;
		public Texture CardMax_ZhaoZe;
		public Texture CardMax_BingYuan;
		public Texture CardMax_TeShu;
		public Texture CardMax_WanNeng;

	public Transform m_BingYuan;
	public Transform m_HuoShan;
	public Transform m_SenLin;
	public Transform m_ZhaoZe;
	public Transform m_Limit;
	public UILabel m_LimitLabel;

	/// <summary>
	/// Everything here starts hidden, and only the setters turn it on. The faction markers are
	/// turned off again by the four-argument setCardID before it shows one.
	/// </summary>
	private void Awake()
	{
		m_Stxt1.stringID = "种族:";

		m_EvolveBG.gameObject.SetActive(false);
		m_EvolveNum.gameObject.SetActive(false);
		
		m_BingYuan.gameObject.SetActive(false);
		m_HuoShan.gameObject.SetActive(false);
		m_SenLin.gameObject.SetActive(false);
		m_ZhaoZe.gameObject.SetActive(false);

		m_EvolveTimes.gameObject.SetActive(false);
		m_Limit.gameObject.SetActive(false);
	}

	/// <summary>
	/// The four-argument call draws the base cost, and the cost sprites are then overwritten below
	/// with the bonus added. Evolution 1–2 adds 1 with EvolveMax_Cu, 3–4 adds 2 with EvolveMax_Ag,
	/// and 5 adds 3 with EvolveMax_Au. For example, a base cost of 8 with evolveNum 4 gives 10,
	/// which takes the two-sprite path as "num_1" and "num_0".
	/// </summary>
	public void setCardID(string id,int level,int energy,int evolveNum,int newSkill,int evolveTimes)
	{
		setCardID(id,level,energy,newSkill);

		// Hiding all three first keeps a reused panel from carrying over the evolution display of
		// an earlier card when evolveTimes or evolveNum is 0.
		m_EvolveBG.gameObject.SetActive(false);
		m_EvolveNum.gameObject.SetActive(false);
		m_EvolveTimes.gameObject.SetActive(false);
		// 显示进化次数
		if(evolveTimes > 0)
		{
			m_EvolveTimes.gameObject.SetActive(true);
			m_EvolveTimes.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveCardTimes"), evolveTimes.ToString());
		}

		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(id);

		int Cost = cardInfo.Cost;

		// 显示进化
		if (evolveNum == 5)
		{
			m_EvolveBG.gameObject.SetActive(true);
			m_EvolveBG.mainTexture = EvolveMax_Au;
			Cost += 3;
		}
		else if(evolveNum == 4 || evolveNum == 3)
		{
			m_EvolveBG.gameObject.SetActive(true);
			m_EvolveBG.mainTexture = EvolveMax_Ag;
			Cost += 2;
		}
		else if(evolveNum == 1 || evolveNum == 2)
		{
			m_EvolveBG.gameObject.SetActive(true);
			m_EvolveBG.mainTexture = EvolveMax_Cu;
			Cost += 1;
		}
		
		if(evolveNum > 0)
		{
			m_EvolveNum.gameObject.SetActive(true);
			m_EvolveNum.text = "+" + evolveNum.ToString();
		}
		
		// Any evolveNum of 5 or more shows "Max"; above 5, none of the tier branches above set a
		// background or add to Cost.
		if(evolveNum >= 5)
		{
			m_EvolveNum.text = "Max";
		}

		// 卡片信息
		if (Cost <= 9)
		{
			m_Cost1.gameObject.SetActive(true);
			m_Cost1_1.gameObject.SetActive(false);
			m_Cost1_2.gameObject.SetActive(false);
			m_Cost1.spriteName = "num_" + Cost;
		}
		else
		{
			m_Cost1.gameObject.SetActive(false);
			m_Cost1_1.gameObject.SetActive(true);
			m_Cost1_2.gameObject.SetActive(true);
			string str = Cost.ToString();
			m_Cost1_1.spriteName = "num_" + str[0].ToString();
			m_Cost1_2.spriteName = "num_" + str[1].ToString();
		}
	}

	/// <summary>
	/// A nonzero newSkill is treated as one extra skill id, added after the card's own skills both
	/// as an icon and as an unlocked text entry.
	/// </summary>
	public void setCardID(string id,int level,int energy,int newSkill)
	{
		// A null or empty id returns before anything on the panel is changed.
		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(id);

        m_uisprCardBackground.gameObject.SetActive(false);
        m_uisprCardBackground.spriteName = CardDataBase.GetCardFrameMiddle(cardInfo.Race, level);
		// The limit row is driven by the card's MaxInDeck text; see showLimit.
		showLimit(cardInfo.MaxInDeck);
		// Race is parsed as an integer, so a non-numeric race throws FormatException. A race not
		// listed here leaves m_CardMaxBg with whatever texture it had before.
		switch(int.Parse(cardInfo.Race))
		{
			case 1:
				m_CardMaxBg.mainTexture = CardMax_BingYuan;
			break;
			
			case 2:
				m_CardMaxBg.mainTexture = CardMax_SenLin;
			break;
			
			case 3:
				m_CardMaxBg.mainTexture = CardMax_ZhaoZe;
			break;
			
			case 4:
				m_CardMaxBg.mainTexture = CardMax_HuoShan;
			break;
			
			case 97:
				m_CardMaxBg.mainTexture = CardMax_MoShen;
			break;
			
			case 98:
				m_CardMaxBg.mainTexture = CardMax_WanNeng;
			break;
			
			case 95:
			case 96:
			case 99:
				m_CardMaxBg.mainTexture = CardMax_TeShu;
			break;
			case 100:
				m_CardMaxBg.mainTexture = CardMax_MoShen;
			break;
		}
		m_labelName.text = cardInfo.CardName;
		
		m_labelLevel.text = level.ToString();
		
		// The numeric label is filled but hidden; the level is shown by the digit sprites below.
		m_labelLevel.gameObject.SetActive(false);
		m_BingYuan.gameObject.SetActive(false);
		m_HuoShan.gameObject.SetActive(false);
		m_SenLin.gameObject.SetActive(false);
		m_ZhaoZe.gameObject.SetActive(false);
		// Same digit scheme as the cost: level 7 shows "num_7", and level 12 shows "num_1" and
		// "num_2".
		if (level <= 9)
		{
			m_Level1_1.gameObject.SetActive(false);
			m_Level1_2.gameObject.SetActive(false);
			m_Level1.gameObject.SetActive(true);
			m_Level1.spriteName = "num_" + level;

		}
		else
		{
			m_Level1_1.gameObject.SetActive(true);
			m_Level1_2.gameObject.SetActive(true);
			m_Level1.gameObject.SetActive(false);
			string str = level.ToString();
			m_Level1_1.spriteName = "num_" + str[0].ToString();
			m_Level1_2.spriteName = "num_" + str[1].ToString();
			// The faction marker is shown only at level 15, and only for races 1 to 4; the
			// markers were all hidden above.
			if(CardInfo.m_cn32MaxLevel == level)
			{
				switch(cardInfo.Race)
				{
					case "1":
						m_BingYuan.gameObject.SetActive(true);
						break;
					case "2":
						m_SenLin.gameObject.SetActive(true);
						break;
					case "3":
						m_ZhaoZe.gameObject.SetActive(true);
						break;
					case "4":
						m_HuoShan.gameObject.SetActive(true);
						break;
				}
			}
			
		}

		// The stat arrays are indexed directly by level, so they need an entry at that index; a
		// shorter array throws IndexOutOfRangeException.
		m_labelAttack.text = cardInfo.AttackArray[level].ToString();
		m_labelHP.text = cardInfo.HpArray[level].ToString();
		m_StarNumManager.setStarNum(cardInfo.Star);

		m_labelCost.text = cardInfo.Cost.ToString();
		
		m_labelCost.gameObject.SetActive(false);
		// This draws the base cost without any evolution bonus; the six-argument overload
		// overwrites these sprites afterward.
		if (cardInfo.Cost <= 9)
		{
			m_Cost1.gameObject.SetActive(true);
			m_Cost1_1.gameObject.SetActive(false);
			m_Cost1_2.gameObject.SetActive(false);
			m_Cost1.spriteName = "num_" + cardInfo.Cost;
		}
		else
		{
			m_Cost1.gameObject.SetActive(false);
			m_Cost1_1.gameObject.SetActive(true);
			m_Cost1_2.gameObject.SetActive(true);
			string str = cardInfo.Cost.ToString();
			m_Cost1_1.spriteName = "num_" + str[0].ToString();
			m_Cost1_2.spriteName = "num_" + str[1].ToString();
		}

		m_labelTimeWait.text = cardInfo.Wait.ToString();
		// Both branches rebuild the icons and the outer panel. Here the extra skill's icon is
		// appended after setCardSkill has reset the icon count, so it lands in the next free slot.
		if( newSkill != 0 )
		{
			setCardSkill(id, level);
			addSkillIcon(newSkill.ToString());
			setOutside(id,level,energy,newSkill);
		}else{
			setCardSkill(id, level);
			setOutside(id,level,energy);
		}

		// The callback checks m_uitexCardTex because Unity's overloaded == makes a destroyed
		// component compare equal to null, which covers a panel destroyed before the load calls
		// back.
		ResourceSystem.Load(Common.GetCardImgPath(cardInfo.CardId), delegate(UnityEngine.Object asset){
			if (m_uitexCardTex == null) {return;}
			m_uitexCardTex.mainTexture = asset as Texture;
		});
	}

	/// <summary>
	/// Same fill as the four-argument overload with no extra skill. The faction markers are never
	/// touched here, so they keep whatever state Awake or an earlier call left them in.
	/// </summary>
	public void setCardID(string id,int level,int energy)
	{
		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(id);

		m_uisprCardBackground.gameObject.SetActive(false);
        m_uisprCardBackground.spriteName = CardDataBase.GetCardFrameMiddle(cardInfo.Race, level);
		showLimit(cardInfo.MaxInDeck);
		switch(int.Parse(cardInfo.Race))
		{
			case 1:
				m_CardMaxBg.mainTexture = CardMax_BingYuan;
			break;
			
			case 2:
				m_CardMaxBg.mainTexture = CardMax_SenLin;
			break;
			
			case 3:
				m_CardMaxBg.mainTexture = CardMax_ZhaoZe;
			break;
			
			case 4:
				m_CardMaxBg.mainTexture = CardMax_HuoShan;
			break;
			case 97:
				m_CardMaxBg.mainTexture = CardMax_MoShen;
			break;
			
			case 98:
				m_CardMaxBg.mainTexture = CardMax_WanNeng;
			break;
			
			case 95:
			case 96:
			case 99:
				m_CardMaxBg.mainTexture = CardMax_TeShu;
			break;
			case 100:
				m_CardMaxBg.mainTexture = CardMax_MoShen;
			break;
		}
		m_labelName.text = cardInfo.CardName;
		
		m_labelLevel.text = level.ToString();
		
		m_labelLevel.gameObject.SetActive(false);
		if (level <= 9)
		{
			m_Level1_1.gameObject.SetActive(false);
			m_Level1_2.gameObject.SetActive(false);
			m_Level1.gameObject.SetActive(true);
			m_Level1.spriteName = "num_" + level;

		}
		else
		{
			m_Level1_1.gameObject.SetActive(true);
			m_Level1_2.gameObject.SetActive(true);
			m_Level1.gameObject.SetActive(false);
			string str = level.ToString();
			m_Level1_1.spriteName = "num_" + str[0].ToString();
			m_Level1_2.spriteName = "num_" + str[1].ToString();
		}

		m_labelAttack.text = cardInfo.AttackArray[level].ToString();
		m_labelHP.text = cardInfo.HpArray[level].ToString();
		m_StarNumManager.setStarNum(cardInfo.Star);

		m_labelCost.text = cardInfo.Cost.ToString();
		
		m_labelCost.gameObject.SetActive(false);
		if (cardInfo.Cost <= 9)
		{
			m_Cost1.gameObject.SetActive(true);
			m_Cost1_1.gameObject.SetActive(false);
			m_Cost1_2.gameObject.SetActive(false);
			m_Cost1.spriteName = "num_" + cardInfo.Cost;
		}
		else
		{
			m_Cost1.gameObject.SetActive(false);
			m_Cost1_1.gameObject.SetActive(true);
			m_Cost1_2.gameObject.SetActive(true);
			string str = cardInfo.Cost.ToString();
			m_Cost1_1.spriteName = "num_" + str[0].ToString();
			m_Cost1_2.spriteName = "num_" + str[1].ToString();
		}

		m_labelTimeWait.text = cardInfo.Wait.ToString();
		setCardSkill(id, level);
		setOutside(id,level,energy);

			
		ResourceSystem.Load(Common.GetCardImgPath(cardInfo.CardId), delegate(UnityEngine.Object asset){
			if (m_uitexCardTex == null) {return;}
			m_uitexCardTex.mainTexture = asset as Texture;
		});
	}

    void OnApplicationPause(bool pause)
    {
		if (pause) {
			return;
		}
		
    }

    /// <summary>
    /// MaxInDeck must parse as an integer. "0" hides the limit row, and any other value shows the
    /// localized caption followed by ": " and the raw text, for example ": 3".
    /// </summary>
    public void showLimit(string MaxInDeck)
    {
        if (int.Parse(MaxInDeck) == 0)
        {
            m_Limit.gameObject.SetActive(false);
        }
        else
        {
            m_Limit.gameObject.SetActive(true);
            m_LimitLabel.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("卡牌限制") + ": " + MaxInDeck;
        }
    }

    /// <summary>
    /// Shows or hides the experience frame, number and bar together; setOutside fills their values
    /// whether or not they are visible.
    /// </summary>
    public void showExp(bool bShow)
    {
		m_ExpFrame.SetActive(bShow);
        m_labeExpNum.gameObject.SetActive(bShow);
        m_uisprExpRed.gameObject.SetActive(bShow);
    }
	
	/// <summary>
	/// Base skills are always listed, and each lock skill group only once level reaches its
	/// threshold. Skill fields hold ids joined by '_', so "101_102" yields two icons. Destroy only
	/// takes effect at the end of the frame, so DetachChildren is what empties m_Skills at once,
	/// before new icons are parented to it.
	/// </summary>
	private void setCardSkill(string id, int level)
	{
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(id);
		for(int i =0;i < m_Skills.transform.childCount ;i++)
		{
			Destroy(m_Skills.transform.GetChild(i).gameObject);
		}
		m_Skills.transform.DetachChildren();
		// Resetting the count here makes each rebuild place icons from position zero.
		m_n32SkillNum = 0;
		string[] strMsg = null;
		if( ! string.IsNullOrEmpty(cardInfo.Skill))
		{
			strMsg = cardInfo.Skill.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addSkillIcon(strMsg[i]);
			}
		}
			
		if( ! string.IsNullOrEmpty(cardInfo.LockSkill1))
		{
			strMsg = cardInfo.LockSkill1.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
				// The level check is the same for every id in the group, so the group is added
				// whole or not at all.
				if( level >= CardInfo.m_cn32SkillLevel1 )
				{
			   		addSkillIcon(strMsg[i]);
				}
			}
		}

		if( ! string.IsNullOrEmpty(cardInfo.LockSkill2))
		{
				strMsg = cardInfo.LockSkill2.Split('_');
				for(int i = 0 ; i < strMsg.Length ; i++)
				{
					if( level >= CardInfo.m_cn32SkillLevel2 )
					{
			   				addSkillIcon(strMsg[i]);
					}
				}
		}
		
	}
	
	/// <summary>
	/// Clones m_SkillElement under m_Skills at the slot given by m_n32SkillNum, then advances the
	/// count. An id with no skill data creates nothing and does not advance the count.
	/// </summary>
	private void addSkillIcon(string id)
	{
		SkillData skillData = Singleton<SkillDataBase>.Instance.GetSkillData(id);
		if (skillData != null)
		{
			GameObject tip = Instantiate(m_SkillElement) as GameObject;
			tip.transform.parent = m_Skills.transform;
			tip.transform.localPosition = new Vector3(-20,m_f32Height * m_n32SkillNum ,0);
			tip.transform.localScale = Vector3.one;
			CardSkillElement tipScript = tip.GetComponent<CardSkillElement>();
			tipScript.setSkill(skillData.Name, skillData.SkillCategory);
            m_n32SkillNum++;
		}
	}

	
	/// <summary>
	/// Fills the outer panel: name, level, race text id, experience, and one text entry per skill,
	/// with the extra skill appended last.
	/// </summary>
	private void setOutside(string id,int level,int energy,int newSkill)
	{
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(id);
		m_labeOutName.text = cardInfo.CardName;
		m_labeOutLevel.text = level.ToString();		
		DebugLog.Log("cardInfo.Race:"+cardInfo.Race.ToString());
		// Races not listed in the switch keep this default text id.
		string CardRace = "boss_Race";
		switch(int.Parse(cardInfo.Race))
		{
			case 1:
				CardRace = "kindom";
			break;
			
			case 2:
				CardRace = "senlin";
			break;
			
			case 3:
				CardRace = "manghuan";
			break;
			
			case 4:
				CardRace = "hell";
			break;
			case 97:
				CardRace = "boss_Race";
			break;
			
			case 98:
				CardRace = "noting_Race";
			break;
			
			case 95:
			case 96:
			case 99:
				CardRace = "special_Race";
			break;
			case 100:
				CardRace = "boss_Race";
			break;
		}

		m_OutCardRace.stringID  = CardRace;

		// At or past the maximum level the bar is full. Otherwise progress is measured within the
		// current level: with ExpArray[level] = 100, ExpArray[level+1] = 250 and energy = 160, the
		// label reads "60/150" and fillAmount is 0.4.
		if( level >= CardInfo.m_cn32MaxLevel )
		{
			m_labeExpNum.text = "max";
			m_uisprExpRed.fillAmount = 1.0f;
		}else{	
			m_labeExpNum.text = (energy - cardInfo.ExpArray[level] ).ToString() + "/" + ( cardInfo.ExpArray[level+1] - cardInfo.ExpArray[level] ).ToString();
			m_uisprExpRed.fillAmount =  (energy - cardInfo.ExpArray[level] ) *1.0f / (cardInfo.ExpArray[level+1] - cardInfo.ExpArray[level] );
		}

		// Cleared the same way as the icons, so that the new entries start from height 0 under an
		// empty parent.
		for(int i =0;i < m_SkillTxts.transform.childCount ;i++)
		{
			Destroy(m_SkillTxts.transform.GetChild(i).gameObject);
		}
		m_SkillTxts.transform.DetachChildren();
        float height = 0.0f;
		
		string[] strMsg = null;
		if( ! string.IsNullOrEmpty(cardInfo.Skill))
		{
			strMsg = cardInfo.Skill.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addOutsideSkill(strMsg[i] , 0 , ref height);
			}
				
		}
		if( ! string.IsNullOrEmpty(cardInfo.LockSkill1))
		{
			strMsg = cardInfo.LockSkill1.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   // An unlocked group passes lock level 0. A locked one passes the level that unlocks
			   // it, which addOutsideSkill turns into the lock state and the lock label.
			   addOutsideSkill(strMsg[i] , level >= CardInfo.m_cn32SkillLevel1 ? (0):(CardInfo.m_cn32SkillLevel1) , ref height);
			}
		}
		
		if( ! string.IsNullOrEmpty(cardInfo.LockSkill2))
		{
			strMsg = cardInfo.LockSkill2.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addOutsideSkill(strMsg[i] , level >= CardInfo.m_cn32SkillLevel2 ? (0):(CardInfo.m_cn32SkillLevel2) , ref height);
			}
		}

		// The extra skill is always passed as unlocked. An id with no skill data adds no entry and
		// leaves height unchanged.
		addOutsideSkill(newSkill.ToString() , 0 , ref height);
		
	}
	
		/// <summary>
		/// Same as the four-argument setOutside, minus the extra skill entry and the debug log
		/// line.
		/// </summary>
		private void setOutside(string id,int level,int energy)
	{
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(id);
		m_labeOutName.text = cardInfo.CardName;
		m_labeOutLevel.text = level.ToString();		
		string CardRace = "boss_Race";
		switch(int.Parse(cardInfo.Race))
		{
			case 1:
				CardRace = "kindom";
			break;
			
			case 2:
				CardRace = "senlin";
			break;
			
			case 3:
				CardRace = "manghuan";
			break;
			
			case 4:
				CardRace = "hell";
			break;
			case 97:
				CardRace = "boss_Race";
			break;
			
			case 98:
				CardRace = "noting_Race";
			break;
			
			case 95:
			case 96:
			case 99:
				CardRace = "special_Race";
			break;
			case 100:
				CardRace = "boss_Race";
			break;
		}

		m_OutCardRace.stringID  = CardRace;

		if( level >= CardInfo.m_cn32MaxLevel )
		{
			m_labeExpNum.text = "max";
			m_uisprExpRed.fillAmount = 1.0f;
		}else{	
			m_labeExpNum.text = (energy - cardInfo.ExpArray[level] ).ToString() + "/" + ( cardInfo.ExpArray[level+1] - cardInfo.ExpArray[level] ).ToString();
			m_uisprExpRed.fillAmount =  (energy - cardInfo.ExpArray[level] ) *1.0f / (cardInfo.ExpArray[level+1] - cardInfo.ExpArray[level] );
		}

		for(int i =0;i < m_SkillTxts.transform.childCount ;i++)
		{
			Destroy(m_SkillTxts.transform.GetChild(i).gameObject);
		}
		m_SkillTxts.transform.DetachChildren();
        float height = 0.0f;
		
		string[] strMsg = null;
		if( ! string.IsNullOrEmpty(cardInfo.Skill))
		{
			strMsg = cardInfo.Skill.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addOutsideSkill(strMsg[i] , 0 , ref height);
			}
				
		}
		if( ! string.IsNullOrEmpty(cardInfo.LockSkill1))
		{
			strMsg = cardInfo.LockSkill1.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addOutsideSkill(strMsg[i] , level >= CardInfo.m_cn32SkillLevel1 ? (0):(CardInfo.m_cn32SkillLevel1) , ref height);
			}
		}
		
		if( ! string.IsNullOrEmpty(cardInfo.LockSkill2))
		{
			strMsg = cardInfo.LockSkill2.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addOutsideSkill(strMsg[i] , level >= CardInfo.m_cn32SkillLevel2 ? (0):(CardInfo.m_cn32SkillLevel2) , ref height);
			}
		}
	}
	/// <summary>
	/// Each entry is placed at the current height, and height then moves down by the entry's own
	/// height plus m_f32OffHeight. With heights of 30 and an offset of 10, entries sit at 0, -40,
	/// -80. bUnlock is true only when nLockLevel is below m_cn32SkillLevel1 or above
	/// m_cn32SkillLevel2, so lock level 0 counts as unlocked when m_cn32SkillLevel1 is above 0.
	/// </summary>
	private void addOutsideSkill(string id , int nLockLevel , ref float height)
	{
		SkillData skillData = Singleton<SkillDataBase>.Instance.GetSkillData(id);
		if (skillData != null)
		{
			GameObject tip = Instantiate(m_skillTxtElement) as GameObject;
			tip.transform.parent = m_SkillTxts.transform;
			tip.transform.localPosition = new Vector3(0,height,0);
			tip.transform.localScale = Vector3.one;
			CardSkillTxtElement tipScript = tip.GetComponent<CardSkillTxtElement>();
			bool bUnlock = false;
			if( nLockLevel < CardInfo.m_cn32SkillLevel1 || nLockLevel > CardInfo.m_cn32SkillLevel2 )
			{
				bUnlock = true;
			}
			tipScript.SetSkillEx(skillData.Name, skillData.Desc , bUnlock);
			tipScript.SetLockLevel(nLockLevel);
			height = height - (tipScript.GetHeight()+ m_f32OffHeight);
		}
	}
}
