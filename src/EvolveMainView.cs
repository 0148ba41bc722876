/*
 * Runs an evolve screen. The player picks one owned card, then a base-card or material-card evolve
 * path, then a target skill from a scrollable list. Each selection layer returns a
 * StrengthenOpData through SetStrengthenOpData, which fills both cost slots from the card's
 * KeyCard entry and asks the server for the card's skill choices. CurrentSelectedType steers the
 * checks in OnEvolve and sets the Type field that OnEvolveCard posts. After a successful evolve
 * the cached gold cost is deducted, the effect plays and a result layer opens, and that layer's
 * callback clears the slots and reloads the skills.
 */
using UnityEngine;
public class EvolveMainView : MonoBehaviour 
{
	public delegate void OnClickElement(int id);
	public UILabel m_Lable_NeedMoney;
	public UILabel m_Lable_SkillInfo;
	public UILabel m_Lable_MaterialInfo;
	public UILabel m_Lable_Gold;
	public UIButton m_Button_See;
	public Transform m_Point_CardInfo;
	public UICardElement m_Element_cardInfo;

	public Transform m_Point_BaseCardInfo;
	public Transform m_Point_MaterialCardInfo;

	public UISprite m_Sprite_BaseCard_Flag;
	public UISprite m_Sprite_BaseCard_CardId;
	public UISprite m_Sprite_MaterialCard_Flag;
	public UISprite m_Sprite_MaterialCard_Card;
	public UILabel m_DetailLabel;

	public UILabel m_Label_CardBaseName;
	public UILabel m_Label_CardMaterialName;
	public UITexture m_Textture_CardBase;
	public UITexture m_Textture_CardMaterial;
	public UILabel m_Label_CardBaseTotal;
	public UILabel m_Label_CardMaterialTotal;
	public UILabel m_Label_CardBaseNeed1;
	public UILabel m_Label_CardBaseNeed2;
	public UILabel m_Label_CardMaterialNeed1;
	public UILabel m_Label_CardMaterialNeed2;
	public Transform m_Transform_BaseStars;
	public Transform m_Transform_MaterialStars;
	public UILabel m_Label_CostGold;
	public UILabel m_Label_EvolveTimes;
	/// <summary>
	/// Selection state shared with EvolveSelectInterface; SetStrengthenOpData replaces the whole
	/// reference, so later reads see the object the selection layer handed back.
	/// </summary>
	private StrengthenOpData m_StrengthenOpData = new StrengthenOpData();
	/// <summary>
	/// Id of the card whose skill list was last requested. SetStrengthenOpData compares against it
	/// so changing only the materials does not request skills again, and DefaultViewInfo empties it
	/// so the next pick always requests.
	/// </summary>
	private string CurrentUserCardId = string.Empty;
	/// <summary>
	/// 0 before any choice, 1 right after picking a card, 2 for the base-card path, 3 for the
	/// material-card path; the server receives this value minus one.
	/// </summary>
	private int CurrentSelectedType = 0;

	/// <summary>
	/// -1 means no skill chosen; it is set from the first skill in the server list and then by
	/// clicks on list rows.
	/// </summary>
	private int m_SkillId = -1;
	public GameObject m_objElement;
	public UIGrid m_ParentGrid;
	public UIDraggablePanel m_Draggablepanel;
	public OnClickElement m_onClickCallBack;
	public MonoBehaviour target;
	public UICenterOnChild center;
	/// <summary>
	/// Row objects built by CreateSkillInfo, index for index with skillStr, which holds the skill
	/// ids as strings in server order.
	/// </summary>
	private GameObject[] skillList= null;
	private string[] skillStr = null;
	/// <summary>
	/// Count part of the base card's KeyCard, kept as text and parsed with int.Parse at each check.
	/// </summary>
	private string MetrialCardNum;
	public EvolveEffectController evolveEffectCon;

	public GameObject m_Sprite_Bg;
	public GameObject m_BottomRight;
	public GameObject m_Left;
	public GameObject m_TopLeft;
	public GameObject m_TopRight;

	/// <summary>
	/// Coin cost from the last skill-info response; it is subtracted locally after a successful
	/// evolve.
	/// </summary>
	private int costGold;
	/// <summary>
	/// Resting vertical position of the skill grid: setSelectElement snaps back to it, and
	/// OnFinishMove updates it after centring.
	/// </summary>
	private float _GridY;
	void OnLoad(UISystem.LoadOperation op)
	{
		// Read before anything moves the grid, so the first snap-back returns to the layout
		// position.
		_GridY = m_ParentGrid.transform.localPosition.y;
		m_DetailLabel.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("查看详情");
		DefaultViewInfo ();
	}
	public void EvolveEffectShow()
	{

		// Hides every panel so only the effect controller shows; EvolveEffectHide reverses this
		// and also stops the animation.
		evolveEffectCon.gameObject.SetActive(true);
		m_Sprite_Bg.gameObject.SetActive(false);
		m_BottomRight.gameObject.SetActive(false);
		m_Left.gameObject.SetActive(false);
		m_TopLeft.gameObject.SetActive(false);
		m_TopRight.gameObject.SetActive(false);
	}
	public void EvolveEffectHide()
	{
		m_Sprite_Bg.gameObject.SetActive(true);
		m_BottomRight.gameObject.SetActive(true);
		m_Left.gameObject.SetActive(true);
		m_TopLeft.gameObject.SetActive(true);
		m_TopRight.gameObject.SetActive(true);
		evolveEffectCon.gameObject.SetActive(false);
		evolveEffectCon.StopAnimation();
	}
	/// <summary>
	/// Returns the screen to its no-card state: panels hidden, both slots gray, texts cleared,
	/// skill id and CurrentUserCardId reset, skill rows destroyed. It binds center.onFinished again
	/// on every call.
	/// </summary>
	void DefaultViewInfo()
	{
		m_Point_CardInfo.gameObject.SetActive(false);
		m_Button_See.gameObject.SetActive(false);
		m_Sprite_MaterialCard_Flag.gameObject.SetActive(false);
		m_Sprite_BaseCard_Flag.gameObject.SetActive(false);
		m_Point_BaseCardInfo.gameObject.SetActive(false);
		m_Point_MaterialCardInfo.gameObject.SetActive(false);
		m_Sprite_BaseCard_CardId.spriteName = "gray_bg";
		m_Sprite_MaterialCard_Card.spriteName = "gray_bg";
		m_Lable_NeedMoney.text = string.Empty;
		m_Label_CostGold.text = string.Empty;
		m_Label_EvolveTimes.text = string.Empty;
		m_Lable_SkillInfo.text = string.Empty;
		m_Lable_MaterialInfo.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveMaterialInfo");
		OnRefreshCostAndTimes ();

		center.onFinished = OnFinishMove;
		m_SkillId = -1;

		EvolveEffectHide();
		CurrentUserCardId = string.Empty;
		ClearSKlii();
	}

    private void OnRefresh(UISystem.LoadOperation op)
    {
    }

	/// <summary>
	/// Fills the base slot with the card's name, head texture and stars. The texture loads
	/// asynchronously and is assigned when the callback fires. All five star children are hidden
	/// first, then the first info.Star are shown: Star 3 shows children 0 to 2. GetChild needs
	/// info.Star to be no more than the child count.
	/// </summary>
	void BaseCardShowInfo(string id)
	{
		m_Point_BaseCardInfo.gameObject.SetActive(true);
		CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
		m_Label_CardBaseName.text = info.CardName;

        ResourceSystem.Load(Common.GetCardHeadPath(id), delegate(Object texture)
                {
                    m_Textture_CardBase.mainTexture = texture as Texture;
                });

		for(int i=0;i<5;i++)
		{
			m_Transform_BaseStars.GetChild(i).gameObject.SetActive(false);
		}
		for(int i=0;i<info.Star;i++)
		{
			m_Transform_BaseStars.GetChild(i).gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Same layout as the base slot, for the material card id taken from KeyCard.
	/// </summary>
	void MaterialCardShowInfo(string id)
	{
		m_Point_MaterialCardInfo.gameObject.SetActive(true);
		CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
		m_Label_CardMaterialName.text = info.CardName;
		DebugLog.Log("卡牌名称："+info.CardName+ "卡牌ID：" + info.CardId);
        ResourceSystem.Load(Common.GetCardHeadPath(id), delegate(Object texture)
                {
                    m_Textture_CardMaterial.mainTexture = texture as Texture;
                });
		for(int i=0;i<5;i++)
		{
			m_Transform_MaterialStars.GetChild(i).gameObject.SetActive(false);
		}
		for(int i=0;i<info.Star;i++)
		{
			m_Transform_MaterialStars.GetChild(i).gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Starts a fresh pick in eCard mode. The view and the op data are cleared only once the layer
	/// exists, so a new card starts with no materials.
	/// </summary>
	void OnSelectedCard()
	{
		CurrentSelectedType = 1;
		DebugLog.Log ("OnSelectedCard");
		UISystem.Instance.CreateLayer("StrengthenRoom/EvolveSelectInterface", delegate(GameObject layer)
			{
				DefaultViewInfo();
				m_StrengthenOpData.ClearCardData();
				EvolveSelectInterface script = layer.GetComponent<EvolveSelectInterface>();
                script.Init(m_StrengthenOpData, EvolveSelectInterface.InterfaceType.eCard,SetStrengthenOpData);
			});
	}

	/// <summary>
	/// Callback from every selection layer. Stores the returned data and, if a card is selected,
	/// looks it up in Cards, or in CardGroup only when Cards is null. If neither finds the card, it
	/// logs an error and returns before OnEvolveResultBack.
	/// </summary>
	public void SetStrengthenOpData(StrengthenOpData opData)
	{
        m_StrengthenOpData = opData;
		if(!string.IsNullOrEmpty(m_StrengthenOpData.m_strSelectCard))
		{
            UserCardInfo info = null;
            if (UserData.Instance.Cards != null)
            {
                info = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strSelectCard);
            }
            else if( UserData.Instance.CardGroup !=null)
            {
                info = UserData.Instance.CardGroup.GetUserCardInfo(m_StrengthenOpData.m_strSelectCard);
            }
            if (info == null)
            {
                DebugLog.LogError("userCard == null");
                return;
            }
			// Skills are requested only when the card changes. CurrentUserCardId is updated as
			// soon as the request is sent; the reply arrives later.
			if(CurrentUserCardId != m_StrengthenOpData.m_strSelectCard)
			{
				getUserCardInfoSkill();
				CurrentUserCardId = m_StrengthenOpData.m_strSelectCard;
			}

			m_Button_See.gameObject.SetActive(true);
			m_Point_CardInfo.gameObject.SetActive(true);
			m_Element_cardInfo.setCard(info.UserCardId, info.Level , false );
			BaseCardShowInfo(info.CardId);
			CardInfo baseCardInfo = Singleton<CardDataBase>.Instance.GetCardForID(info.CardId);
			// The evolve-times label is shown only for 5-star base cards.
			m_Label_EvolveTimes.gameObject.SetActive(baseCardInfo.Star==5);
			// KeyCard is read as "<cardId>_<count>": part 0 is the card shown in the material slot
			// and part 1 is the required count. For example, "1002_3" shows card 1002 and needs 3.
			// A value without an underscore makes index 1 throw.
			string[] keyCardParts = baseCardInfo.KeyCard.Split(new char[]{'_'});
			MaterialCardShowInfo(keyCardParts[0]);
			// The base slot always needs one card, so it reads "count/1" and turns red while
			// empty.
			m_Label_CardBaseNeed1.text = m_StrengthenOpData.m_strCardMaterial.Count.ToString();
			if(m_StrengthenOpData.m_strCardMaterial.Count == 0)
			{
				m_Label_CardBaseNeed1.color = new Color(255,0,0);
			}
			else
			{
				m_Label_CardBaseNeed1.color = new Color(255,255,255);
			}
			m_Label_CardBaseNeed2.text = "/1";
			DealMaterialCard();
			MetrialCardNum = keyCardParts[1];
			m_Label_CardMaterialNeed1.text = m_StrengthenOpData.m_strCardNeedMaterial.Count.ToString();
			// The material count stays red unless it equals the KeyCard count exactly: 2 of "/3"
			// is red, 3 of "/3" is white.
			if(m_StrengthenOpData.m_strCardNeedMaterial.Count == 0 || m_StrengthenOpData.m_strCardNeedMaterial.Count != int.Parse(keyCardParts[1]))
			{
				m_Label_CardMaterialNeed1.color = new Color(255,0,0);
			}
			else
			{
				m_Label_CardMaterialNeed1.color = new Color(255,255,255);
			}
			m_Label_CardMaterialNeed2.text = "/" + keyCardParts[1];
			DealNeedMaterialCard();
			ShowSelectedResult ();
		}
        // Runs after every update, even with no card selected. With false it only restores the
        // panels and reselects the current skill.
        OnEvolveResultBack(false);
	}

	/// <summary>
	/// Picks the base slot's tip: a prompt when it is empty, otherwise a text based on whether the
	/// first material card has Exp. The lookup uses only Cards.
	/// </summary>
	void DealMaterialCard()
	{
		if(m_StrengthenOpData.m_strCardMaterial.Count == 0)
		{
			DebugLog.Log("EvolveBaseCardTips");
			m_Label_CardBaseTotal.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveBaseCardTips");
		}
		else
		{
			DebugLog.Log("EvolveBaseCardTips111");
			UserCardInfo Info = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strCardMaterial[0]);
			if(Info.Exp > 0)
			{
				m_Label_CardBaseTotal.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveBaseCardHasExp");
			}
			else
			{
				m_Label_CardBaseTotal.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveBaseCardNoHasExp");
			}
		}
	}

	/// <summary>
	/// Each loop pass overwrites the label, so the text reflects only the last material card's Exp.
	/// </summary>
	void DealNeedMaterialCard()
	{
		if(m_StrengthenOpData.m_strCardNeedMaterial.Count == 0)
		{
			m_Label_CardMaterialTotal.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveMetrialCardTips");
		}
		else
		{
			for(int i=0;i<m_StrengthenOpData.m_strCardNeedMaterial.Count;i++)
			{
				UserCardInfo Info = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strCardNeedMaterial[i]);
				if(Info.Exp > 0)
				{
					m_Label_CardMaterialTotal.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveMetrialCardHasExp");
				}
				else
				{
					m_Label_CardMaterialTotal.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveMetrialCardNoHasExp");
				}
			}
		}
	}

	/// <summary>
	/// Validation before any confirmation. Type 1 means no slot was chosen yet. Type 2 needs at
	/// least one base material, and type 3 needs exactly the KeyCard count. Both paths reject a
	/// locked card, and each failed check shows one message and returns.
	/// </summary>
	void OnEvolve()
	{
		if(!hasCardInfo())
		{
			return;
		}
		DebugLog.Log ("OnEvolve");
		if(CurrentSelectedType == 1)
		{
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                delegate(GameObject layer)
                {
                    Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
                    msgBox.Init("EvolveMaterialInfo","dialog_sclose");
                });
			return;
		}
		else if(CurrentSelectedType == 2)
		{
			if(m_StrengthenOpData.m_strCardMaterial.Count == 0)
			{
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
					delegate(GameObject layer)
					{
						Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
						msgBox.Init("EvolveBaseCard","dialog_sclose");
					});
				return;
			}
			foreach(string userCardId in m_StrengthenOpData.m_strCardMaterial)
			{
				
				UserCardInfo Info = UserData.Instance.Cards.GetUserCardInfo(userCardId);
				if(UserData.Instance.cardLockList.ContainsKey(Info.UserCardId))
				{
					UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
						delegate(GameObject layer)
						{
							Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
							msgBox.Init("LockInfo","dialog_sclose");
						});
					return;
				}
			}
		}
		else if(CurrentSelectedType == 3)
		{
			if(m_StrengthenOpData.m_strCardNeedMaterial.Count != int.Parse(MetrialCardNum))
			{
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
					delegate(GameObject layer)
					{
						Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
						msgBox.Init("EvolveMatrialCard","dialog_sclose");
					});
				return;
			}
			foreach(string userCardId in m_StrengthenOpData.m_strCardNeedMaterial)
			{
				UserCardInfo Info = UserData.Instance.Cards.GetUserCardInfo(userCardId);
				if(UserData.Instance.cardLockList.ContainsKey(Info.UserCardId))
				{
					UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
						delegate(GameObject layer)
						{
							Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
							msgBox.Init("LockInfo","dialog_sclose");
						});
					return;
				}
			}
		}
		// Reached only when no card is locked. The first material with Evolution 1 or more opens
		// the warning confirm box and returns, so only one box appears.
		if(CurrentSelectedType == 2)
		{
			foreach(string userCardId in m_StrengthenOpData.m_strCardMaterial)
			{
				UserCardInfo info = UserData.Instance.Cards.GetUserCardInfo(userCardId);
				if(info.Evolution >= 1)
				{
					UISystem.Instance.CreateMessageBox("CommonWindows/Input_Agree_Cancel_MsgBox",
						delegate(GameObject layer)
						{
							Agree_Cancel_MsgBox msgBox = layer.GetComponent<Agree_Cancel_MsgBox>();
							msgBox.Init();
							msgBox.SetCallback(OnEvolveCard);
						});
					return;
				}
			}
		}
		else if(CurrentSelectedType == 3)
		{
			foreach(string userCardId in m_StrengthenOpData.m_strCardNeedMaterial)
			{
				UserCardInfo info = UserData.Instance.Cards.GetUserCardInfo(userCardId);
				if(info.Evolution >= 1)
				{
					UISystem.Instance.CreateMessageBox("CommonWindows/Input_Agree_Cancel_MsgBox",
						delegate(GameObject layer)
						{
							Agree_Cancel_MsgBox msgBox = layer.GetComponent<Agree_Cancel_MsgBox>();
							msgBox.Init();
							msgBox.SetCallback(OnEvolveCard);
						});
					return ;
				}
			}
		}
		// Normal confirmation; both boxes call OnEvolveCard with the player's answer.
		UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", 
		        delegate(GameObject layer)
		{
            Agree_Cancel_MsgBox msgBox = layer.GetComponent<Agree_Cancel_MsgBox>();
            msgBox.Init("EvoloveConfirm");
			// Format arguments: the material count, the slot card's name and the target card's
			// name. On the base path the count is always 1.
			string[] paras = new string[3];
			if(CurrentSelectedType == 2)
			{
				paras[0] = 1.ToString();
				paras[1] = m_Label_CardBaseName.text;
			}
			else if(CurrentSelectedType == 3)
			{
				paras[0] = MetrialCardNum;
				paras[1] = m_Label_CardMaterialName.text;
			}
			paras[2] = m_Element_cardInfo.m_labName.text;
			msgBox.Format(paras);
			msgBox.SetCallback(OnEvolveCard);
		});
	}

	/// <summary>
	/// Acts only on ret 1 (agree). It checks the slot requirements again, then posts the request;
	/// Type is CurrentSelectedType minus one, so the base path sends 1 and the material path sends
	/// 2.
	/// </summary>
	void OnEvolveCard(int ret)
	{
		if(ret != 1)
		{
			return;
		}
		WWWForm form = new WWWForm();
		form.AddField("Type", CurrentSelectedType - 1);
		form.AddField("UserCardId1", m_StrengthenOpData.m_strSelectCard);
		if(CurrentSelectedType == 2)
		{
			if(m_StrengthenOpData.m_strCardMaterial.Count == 0)
			{
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
					delegate(GameObject layer)
					{
						Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
						msgBox.Init("EvolveBaseCard","dialog_sclose");
					});
				return;
			}
			DebugLog.Log("m_StrengthenOpData.m_strCardMaterial[0]" + m_StrengthenOpData.m_strCardMaterial[0]);
			// Only the first base material id is sent.
			form.AddField("UserCardId2", m_StrengthenOpData.m_strCardMaterial[0]);
		}
		else if(CurrentSelectedType == 3)
		{
			if(m_StrengthenOpData.m_strCardNeedMaterial.Count != int.Parse(MetrialCardNum))
			{
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
					delegate(GameObject layer)
					{
						Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
						msgBox.Init("EvolveMatrialCard","dialog_sclose");
					});
				return;
			}
			// Joins the ids with underscores: the first id gets "_" after it, middle ids also get
			// "_", and the last is appended bare. So [a,b,c] gives "a_b_c", and a single id gives
			// "a_".
			string materialIds = "_";
			for(int i=0;i<m_StrengthenOpData.m_strCardNeedMaterial.Count;i++)
			{
				if(i == 0)
				{
					materialIds = m_StrengthenOpData.m_strCardNeedMaterial[i] + "_";
				}
				else if(i == m_StrengthenOpData.m_strCardNeedMaterial.Count - 1)
				{
					materialIds += m_StrengthenOpData.m_strCardNeedMaterial[i];
				}
				else
				{
					materialIds = materialIds + m_StrengthenOpData.m_strCardNeedMaterial[i] + "_";
				}
			}
			form.AddField("UserCardId2", materialIds);
		}
		// Sends -1 if no skill was chosen.
		form.AddField("SkillId",m_SkillId);
		// The overlay shown here is removed by OnEvolveResult whether or not the request
		// succeeded.
		UISystem.Instance.ShowLoading(this.gameObject);
		HttpClient.Instance.Request(Url.EVOLVEMODULE_EVOLVECARD, form, OnEvolveResult);
	}

	/// <summary>
	/// On success, subtracts costGold locally, takes EvolutionTimes from the response and hides the
	/// UI for the effect. The effect then calls ShowEvolveResultView with the data. On failure only
	/// the overlay is removed.
	/// </summary>
	void OnEvolveResult(Response ret)
	{
        UISystem.Instance.OnLoadOK(this.gameObject);
		if(ret.Success)
		{
			DebugLog.Log(ret.Data.ToJson());
			UserData.Instance.Info.Coins = UserData.Instance.Info.Coins - costGold;
			UserData.Instance.Info.EvolutionTimes = int.Parse(ret.Data["EvolutionTimes"].ToString());
			EvolveEffectShow();

			evolveEffectCon.setCardId(m_StrengthenOpData.m_strSelectCard , ret.Data );
			evolveEffectCon.PlayAnimation(ShowEvolveResultView);
		}
	}

	/// <summary>
	/// SkillOld is optional and defaults to "0"; Evolution, SkillNew and UpdateCardGroup must be
	/// present. The true flag marks a real evolve, and OnEvolveResultBack is passed as the view's
	/// callback.
	/// </summary>
	private void ShowEvolveResultView(LitJson.JsonData data)
	{
		EvolveEffectHide();
		string skillOld = "0";
		if(data.Contains("SkillOld"))
		{
			skillOld = data["SkillOld"].ToString();
		}
		
        UISystem.Instance.CreateLayer("Evolve/EvolveResultView",
        delegate(GameObject layer)
        {
				EvolveResultView script = layer.GetComponent<EvolveResultView>();
                script.Init(
                    m_StrengthenOpData.m_strSelectCard, data["Evolution"].ToString(), skillOld, data["SkillNew"].ToString(), true, int.Parse(data["UpdateCardGroup"].ToString()),OnEvolveResultBack);
        });



	}
	/// <summary>
	/// Asks the server for the outcome with the chosen skill. No materials or type are sent, and
	/// the reply opens the same result layer with false and group 0.
	/// </summary>
	void OnPreview()
	{
		if(!hasCardInfo())
		{
			return;
		}
		DebugLog.Log ("OnPreview");
		WWWForm form = new WWWForm();
		form.AddField("UserCardId1", m_StrengthenOpData.m_strSelectCard);
		form.AddField("SkillId",m_SkillId);
        UISystem.Instance.ShowLoading(this.gameObject);
		HttpClient.Instance.Request(Url.EVOLVEMODULE_PRRVIEW, form, OnPreviewResult);
	}

	void OnPreviewResult(Response ret)
	{
        UISystem.Instance.OnLoadOK(this.gameObject);
        if (ret.Success)
        {
            DebugLog.Log(ret.Data.ToJson());
			string skillOld = "0";
			if(ret.Data.Contains("SkillOld"))
			{
				skillOld = ret.Data["SkillOld"].ToString();
			}
			
            UISystem.Instance.CreateLayer("Evolve/EvolveResultView",
                delegate(GameObject layer)
                {
					EvolveResultView script = layer.GetComponent<EvolveResultView>();
                    script.Init(
						m_StrengthenOpData.m_strSelectCard, ret.Data["Evolution"].ToString(), skillOld, ret.Data["SkillNew"].ToString(), false ,0,OnEvolveResultBack);
                });
        }
	}

	/// <summary>
	/// Opens the detail popup for the selected card, looked up in Cards.
	/// </summary>
	void OnSeeCard()
	{
		DebugLog.Log ("OnSeeCard");
		if(m_StrengthenOpData.m_strSelectCard != null )
		{
			UserCardInfo userCard = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strSelectCard);
			TiptopCardDetails.CreateBaseCardID( userCard.CardId, userCard.Level ,0, userCard.Evolution, userCard.SkillNew, userCard.WashTime,null,null,null,false);
		}
	}
	//基础卡选中边框
	void BaseCardSelectedFlag()
	{
		if(!hasCardInfo())
		{
			return;
		}
		DebugLog.Log ("BaseCardSelectedFlag");
		// Highlights the base slot without opening a selection layer.
		CurrentSelectedType = 2;
		ShowSelectedResult ();
	}
	/// <summary>
	/// Opens selection in eEvolveBaseCard mode with the current op data, so earlier picks carry
	/// over; the result returns through SetStrengthenOpData.
	/// </summary>
	void BaseCardSelected()
	{
		if(!hasCardInfo())
		{
			return;
		}
		DebugLog.Log ("BaseCardSelected");
		CurrentSelectedType = 2;
		UISystem.Instance.CreateLayer("StrengthenRoom/EvolveSelectInterface", delegate(GameObject layer)
		    {
                EvolveSelectInterface script = layer.GetComponent<EvolveSelectInterface>();
                script.Init(m_StrengthenOpData, EvolveSelectInterface.InterfaceType.eEvolveBaseCard, SetStrengthenOpData);
		});
	}
	//材料卡选中边框
	void MaterialCardSelectedFlag()
	{
		if(!hasCardInfo())
		{
			return;
		}
		DebugLog.Log ("MaterialCardSelectedFlag");
		// Highlights the material slot without opening a selection layer.
		CurrentSelectedType = 3;
		ShowSelectedResult ();
	}
	/// <summary>
	/// Gate for every slot, evolve and preview action. Only a null selection counts as missing, and
	/// in that case it shows a message and returns false.
	/// </summary>
	bool hasCardInfo()
	{
		if(m_StrengthenOpData.m_strSelectCard == null)
		{

			UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
			        delegate(GameObject layer)
			{
				Alpha_MsgBox msgBox = layer.GetComponent<Alpha_MsgBox>();
				msgBox.Init("EvolveNoTarget","dialog_sclose");
			});
			DebugLog.Log("EvolveNoTargetEvolveNoTargetEvolveNoTargetEvolveNoTargetEvolveNoTarget");
			return false;
		}
		return true;
	}
	/// <summary>
	/// Material-slot counterpart of BaseCardSelected, in eEvolveMaterialCard mode.
	/// </summary>
	void MaterialCardSelected()
	{
		if(!hasCardInfo())
		{
			return;
		}
		DebugLog.Log ("MaterialCardSelected");
		CurrentSelectedType = 3;
		UISystem.Instance.CreateLayer("StrengthenRoom/EvolveSelectInterface", delegate(GameObject layer)
		            {
                        EvolveSelectInterface script = layer.GetComponent<EvolveSelectInterface>();
                        script.Init(m_StrengthenOpData, EvolveSelectInterface.InterfaceType.eEvolveMaterialCard, SetStrengthenOpData);
		});
	}

	void ShowSelectedResult()
	{
		// Types 1 and 2 highlight the base slot; any other value, 0 and 3 included, highlights the
		// material slot.
		if(CurrentSelectedType == 1 || CurrentSelectedType == 2)
		{
			m_Sprite_MaterialCard_Flag.gameObject.SetActive(false);
			m_Sprite_BaseCard_Flag.gameObject.SetActive(true);
			m_Sprite_BaseCard_CardId.spriteName = "red_bg";
			m_Sprite_MaterialCard_Card.spriteName = "gray_bg";
		}
		else
		{
			m_Sprite_MaterialCard_Flag.gameObject.SetActive(true);
			m_Sprite_BaseCard_Flag.gameObject.SetActive(false);
			m_Sprite_BaseCard_CardId.spriteName = "gray_bg";
			m_Sprite_MaterialCard_Card.spriteName = "red_bg";
		}
	}
	/// <summary>
	/// No loading overlay is shown; getUserCardInfoSkillBack fills the skills when the reply
	/// arrives.
	/// </summary>
	void getUserCardInfoSkill()
	{
		WWWForm  form = new WWWForm();
		form.AddField("UserCardId",m_StrengthenOpData.m_strSelectCard);

		HttpClient.Instance.Request(Url.EVOLVEMODULE_GETSKILLINFO, form , getUserCardInfoSkillBack );
	}

	void getUserCardInfoSkillBack(Response  ret)
	{
		if( ret.Success )
		{
			DebugLog.Log(ret.ToJson());
			// Copies TempSkills into skillStr in order; an empty list makes skillStr[0] below
			// throw.
			int len = ret.Data["TempSkills"].Count;

			skillStr = new string[len];

			for(int i =0 ;i < len ;i ++  )
			{
				skillStr[i] = ret.Data["TempSkills"][i].ToString();
			}
			// Shows "1/total", because the first skill becomes the selection.
			m_Lable_SkillInfo.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveSkillInfo"),new string[2]{"1",skillStr.Length.ToString()});
			// Set before CreateSkillInfo runs, so its comparison with skillStr[0] matches and
			// setSelectElement is not called from this path.
			m_SkillId = int.Parse(skillStr[0]);

			m_Label_CostGold.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveCostGold"),new string[1]{ret.Data["Coins"].ToString()});
			// The same Coins value is kept as display text and as costGold for the later local
			// deduction.
			costGold = int.Parse(ret.Data["Coins"].ToString());
			CreateSkillInfo();
		}
	}

	/// <summary>
	/// Destroys both the tracked rows and any other grid children. Destroy takes effect only at the
	/// end of the frame, so DetachChildren empties the grid at once and a Reposition in the same
	/// frame skips the dying rows.
	/// </summary>
	void ClearSKlii()
	{
		if(skillList != null)
		{
			for(int i = 0; i < skillList.Length;i++)
			{
				Destroy(skillList[i]);
				skillList[i] = null;
			}
		}
		skillList = null;
		for(int j = 0 ; j < m_ParentGrid.transform.childCount ;j ++)
		{
			Destroy(m_ParentGrid.transform.GetChild(j).gameObject);
		}
		m_ParentGrid.transform.DetachChildren();
	}

	/// <summary>
	/// Rebuilds one row per skill id under the grid, in server order.
	/// </summary>
	void CreateSkillInfo()
	{
		ClearSKlii();

		skillList = new GameObject[skillStr.Length];
		DebugLog.Log("skillStr.Length" + skillStr.Length);
		for(int i=0;i< skillStr.Length;i++)
		{
			skillList[i] = Instantiate(m_objElement) as GameObject;
			skillList[i].transform.parent = m_ParentGrid.transform;
			skillList[i].transform.localScale = Vector3.one;
			skillList[i].transform.localPosition = new Vector3(0,0,0);
			// Zero-padded 1-based names keep name order equal to list order: "00000002" sorts
			// before "00000010".
			skillList[i].name = (i+1).ToString("00000000");
			EvolveMainSKillItemView itemView =  skillList[i].GetComponent<EvolveMainSKillItemView>();
			itemView.SetTxt(skillStr[i]);
			// Each row gets this view as its m_SelectGroup, which connects its clicks back here.
			itemView.m_SelectGroup = this;
			
		}


		m_ParentGrid.Reposition ();

		if(m_SkillId != int.Parse(skillStr[0]))
		{
			setSelectElement(int.Parse(skillStr[0]));
		}
	}

	/// <summary>
	/// Forces a grid layout, restores the saved Y so the list does not drift, then marks the id as
	/// selected.
	/// </summary>
	public void setSelectElement(int id)
	{
		m_ParentGrid.repositionNow = true;
		m_ParentGrid.Reposition();
		m_ParentGrid.transform.localPosition = new Vector3(m_ParentGrid.transform.localPosition.x ,_GridY  , m_ParentGrid.transform.localPosition.z);
		OnEvolveClickElement(id);
	}

	public void OnEvolveClickElement(int id)
	{
		m_SkillId = id;
		string[] paras = new string[2];
		// Finds the 1-based position of the id to show "position/total". If the id is not in the
		// list, paras[0] stays null.
		for(int i =0 ;i < skillStr.Length;i ++)
		{
			if(int.Parse(skillStr[i]) == id)
			{
				paras[0] = (i+1).ToString();
				break;
			}
		}
		paras [1] = skillStr.Length.ToString();
		m_Lable_SkillInfo.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveSkillInfo"),paras);
	}

	/// <summary>
	/// Bound to center.onFinished. It saves the new grid Y, then broadcasts so the skill rows
	/// refresh.
	/// </summary>
	void OnFinishMove()
	{
		_GridY = m_ParentGrid.transform.localPosition.y;
		UISystem.Instance.BroadcastMessage("UpdateEvolveMainSKillItemView");
	}
	public void EnableSelfReset()
	{
		// Re-enables target only when it is assigned.
		if( target != null )
			target.enabled = true;
	}

	/// <summary>
	/// Called by the result layer and by SetStrengthenOpData. It restores the panels, lays rows 50
	/// units apart (row i at y = -50*i, so the third row is at -100) and reselects the skill.
	/// </summary>
	private void OnEvolveResultBack(bool PreviewOrEvolve)
	{
		EvolveEffectHide();
		this.gameObject.SetActive(true);
		if(skillList != null)
		{
			for(int i = 0 ; i < skillList.Length ; i ++)
			{
				skillList[i].transform.localPosition = new Vector3(0 , -i*50 , 0);
			}
		}
		if(m_SkillId != -1)
		{
			setSelectElement(m_SkillId);
		}
		// After a real evolve it reloads skills and the coin and times labels, clears both
		// material lists and runs SetStrengthenOpData again, which calls back here with false. The
		// card id is unchanged, so that run sends no further skill request.
		if(PreviewOrEvolve)
		{
			getUserCardInfoSkill();
			OnRefreshCostAndTimes();

			getUserCardInfoSkill();
			m_StrengthenOpData.m_strCardNeedMaterial.Clear();
			m_StrengthenOpData.m_strCardMaterial.Clear();
			SetStrengthenOpData (m_StrengthenOpData);
		}


	}
	void OnRefreshCostAndTimes()
	{
		// Both labels read straight from UserData.Instance.Info, so they show the locally deducted
		// coins and the server's EvolutionTimes.
		m_Lable_Gold.text = UserData.Instance.Info.Coins.ToString();
		m_Label_EvolveTimes.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("EvolveTimes"),new string[1]{UserData.Instance.Info.EvolutionTimes.ToString()});
	}
	void OnReturn() 
	{
        // Leaves the screen through UISystem's back navigation for this object.
        UISystem.Instance.Backward(this.gameObject);
	}
}
