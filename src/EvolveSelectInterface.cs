/*
 * Drives a scrolling card picker with three modes: one card, an evolution base card, or evolution
 * material cards. Init stores the shared StrengthenOpData, the mode and the finish callback, sets
 * which filter controls show and asks for the user's cards. OnGetUserCards then, on the next tick,
 * applies the sort key and fills the CardLoop grid through setUserCards. Taps in the grid come
 * back through OnSelectCardEquip, which writes the choice into StrengthenOpData, and sort or
 * filter choices rebuild the grid through ReShowCardsRunes. OnGUIClickOk closes the screen and
 * passes that same StrengthenOpData to the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EvolveSelectInterface : MonoBehaviour
{
    /// <summary>
    /// Grid that holds the card elements; setUserCards registers its selection and detail
    /// callbacks, and Init hooks its drag-end event.
    /// </summary>
    public CardLoop				m_parentGrid;
    public GameObject			m_objCardElement;
    public GameObject			m_objRuneElement;
    /// <summary>
    /// Details panel, switched only through OnGUISeeDetails; it is hidden on Init and while the
    /// grid has no selected element.
    /// </summary>
    public GameObject			m_objCardSeeDetails;

    public UICheckbox           m_objCheckBox;
    public UICheckbox           m_AllSelect;            // 全选
    public StringIDLabel        m_StrIDCheckBox;

    public UIButton             m_Button_Element;
    public UIButton             m_Button_Class;

    public UILabel              m_labeExpNum;
    public UISprite             m_uisprExpRed;

    /// <summary>
    /// Count label whose placeholder is filled by setSelectNum from the selection list of the
    /// current mode.
    /// </summary>
    public StringIDLabel        m_SelectNum;


    public StringIDLabel        m_StrIDSort;

    public StringIDLabel        m_stringIDLab1;
    public StringIDLabel        m_stringIDLab2;
    public StringIDLabel        m_stringIDLab3;
    public StringIDLabel        m_stringIDLab4;

    public StringIDLabel        m_stringIDLab5;

    /// <summary>
    /// Shared state given to Init and handed back unchanged in identity to the callback; it holds
    /// the selections (m_strSelectCard, m_strCardMaterial, m_strCardNeedMaterial), the sort types
    /// and the star and race filters, all changed in place.
    /// </summary>
    StrengthenOpData            m_StrengthenOpData;

    /// <summary>
    /// In eCard mode, when true, setUserCards reads IDs from CardGroup instead of the whole card
    /// list.
    /// </summary>
    bool m_bShowEquipCard = false;   // 只显示 卡组中 未使用的卡牌
    bool m_bShowEquipRune = false;   // 只显示 卡组中 未使用的符文
    /// <summary>
    /// Reset to false by Init, by the checkbox handler and by every star or race change; only when
    /// it is true does turning the checkbox on prune m_strCardMaterial.
    /// </summary>
    bool                        m_bEquipAll             = false;                // 一键装配
    /// <summary>
    /// Set true in Init; picks the card branches over the rune branches in the sort, filter and
    /// detail handlers.
    /// </summary>
    bool m_bIsEditCards = true;

    bool                        m_bCheckBox             = false;                // 通用checkbox属性

    InterfaceType m_InterfaceType;
    OnSelectInterfaceEnd m_OnSelectInterfaceEnd;

    /// <summary>
    /// eCard keeps a single ID in m_strSelectCard, eEvolveBaseCard keeps its pick in
    /// m_strCardMaterial, and eEvolveMaterialCard fills m_strCardNeedMaterial up to the count taken
    /// from the base card's KeyCard.
    /// </summary>
    public enum InterfaceType
    {
        eCard,
        eEvolveBaseCard,
        eEvolveMaterialCard,
    }

    /// <summary>
    /// Called from OnGUIClickOk with the edited StrengthenOpData.
    /// </summary>
    public delegate void OnSelectInterfaceEnd(StrengthenOpData data);

    // Use this for initialization
    void Awake()
    {
        // Static labels get their string IDs once; the count label is formatted with "0" so its
        // placeholder is never shown raw before Init.
        m_StrIDSort.stringID = "排序";

        m_stringIDLab1.stringID = "查看详情";
        m_stringIDLab2.stringID = "已选择$0张";
        m_stringIDLab2.Format("0");


        m_stringIDLab4.stringID = "单击选择/取消";
    }

    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
    }

    /// <summary>
    /// Must run before any grid or button handler, since they all read m_StrengthenOpData and
    /// m_InterfaceType set here; it also clears m_bEquipAll and the all-select box so a reopened
    /// screen starts unselected.
    /// </summary>
    public void Init(StrengthenOpData opData , InterfaceType type , OnSelectInterfaceEnd callback )
    {
        this.gameObject.SetActive(true);

        m_bEquipAll             = false;
        m_OnSelectInterfaceEnd  = callback;
        m_InterfaceType         = type;

        m_StrengthenOpData      = opData;

        // The details panel stays hidden until the grid has content.
        OnGUISeeDetails(false);

        // With nToggle at 0 the card branches below run, and 0 is the value broadcast as the
        // message type.
        int nToggle = 0;

        if( 0 == nToggle )
        {
            m_stringIDLab3.stringID = "仅显示在编卡牌";
        }

        // 通知GridPanel一定要归位
        this.gameObject.BroadcastMessage("OnMsgType", nToggle, SendMessageOptions.DontRequireReceiver);       // 要不永远不停的更新

        // After a drag stops, OnDragFinished shows or hides the details panel based on the grid's
        // current selection.
        m_parentGrid.onFinished = OnDragFinished;

        // Every optional control is hidden first, then the branch for the mode turns back on what
        // it needs; only eCard shows the element, class and checkbox controls.
        m_Button_Element.gameObject.SetActive(false);
        m_Button_Class.gameObject.SetActive(false);

        m_AllSelect.gameObject.SetActive(false);
        m_objCheckBox.gameObject.SetActive(false);

        if (type == InterfaceType.eCard)
        {
            m_AllSelect.gameObject.SetActive(false);
            m_Button_Element.gameObject.SetActive(true);
            m_Button_Class.gameObject.SetActive(true);
            m_objCheckBox.gameObject.SetActive(true);
        }
        else if (type == InterfaceType.eEvolveBaseCard)
        {
            m_Button_Element.gameObject.SetActive(false);
            m_Button_Class.gameObject.SetActive(false);
            m_AllSelect.gameObject.SetActive(false);
            m_objCheckBox.gameObject.SetActive(false);
            // The checkbox text is set here, although the branch keeps the checkbox hidden.
            m_StrIDCheckBox.stringID = "select_showNotStrengCardOnly";

        }else if( type == InterfaceType.eEvolveMaterialCard )
        {
            m_Button_Element.gameObject.SetActive(false);
            m_Button_Class.gameObject.SetActive(false);
            m_AllSelect.gameObject.SetActive(false);
            m_objCheckBox.gameObject.SetActive(false);
            m_StrIDCheckBox.stringID = "select_showNotStrengRuneOnly";

        }

        // 卡牌
        if( 0 == nToggle )
        {
            m_bIsEditCards = true;
            // 强制刷新
            UISystem.Instance.ShowLoading(this.gameObject);
            // Nothing is added to the grid here; filling happens once OnGetUserCards handles the
            // response.
            UserData.Instance.RequestUserCards();
            m_stringIDLab5.stringID = "卡牌";
        }
        // The count reflects any selections already present in the passed-in data.
        setSelectNum();

        m_AllSelect.isChecked = false;
    }
    /// <summary>
    /// Acts only when the checkbox state really changes. If it is switched on while m_bEquipAll is
    /// set, each user card that passes the star and race filters but fails isShowCard is dropped
    /// from m_strCardMaterial, and then the grid is rebuilt.
    /// </summary>
    void OnCheckBox_OnlyEquip(bool ck)
    {
        // 发请求
        if (m_bIsEditCards && m_bShowEquipCard != ck)
        {
            m_bShowEquipCard = ck;
            m_bCheckBox = ck;
            if( m_bShowEquipCard && m_bEquipAll )
            {
                // Walks all user cards, not only the ones the grid shows.
                string[] szIDs = UserData.Instance.Cards.GetUserCardIDs(); 
               
                for( int i = 0 ; i < szIDs.Length ; ++i )
                {
                    UserCardInfo info = UserData.Instance.Cards.GetUserCardInfo( szIDs[i] );
                    if ( isSelectStar(info.CardId , true) && isSelectRace(info.CardId) && !isShowCard( info.UserCardId , info.Level ) && m_StrengthenOpData.m_strCardMaterial.Contains( szIDs[ i ]) )
                    {
                        m_StrengthenOpData.m_strCardMaterial.Remove( szIDs[i] );
                    }
                }
            }
            ReShowCardsRunes();
        }
        // These resets run even when the state did not change.
        m_bEquipAll = false;
        m_AllSelect.isChecked = false;
    }
    void OnCheckBox_All(bool ck)
    {
    }
    /// <summary>
    /// A network error or failed reply closes the screen through Backward and builds no grid.
    /// </summary>
    void OnGetUserCards(Response ret)
    {
        UISystem.Instance.OnLoadOK(this.gameObject);
        if (ret.NetError || !ret.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }
        // setCardSoft runs before setUserCards so the ID lists it reads follow the chosen sort
        // key.
        if (ret.Success)
        {
            // 一定要去处理协议回掉后续事物
            GameClient.Instance.NextTick(() =>
            {
                setCardSoft();
                setUserCards();
            });      
        }
    }

    /// <summary>
    /// Picks the ID source, then adds each ID that passes the star, race and mode checks, marking
    /// it selected if isInSelectCard finds it in the current mode's selection.
    /// </summary>
    void setUserCards()
    {
        int showCount = 0;
        string[] szIDs = null;
        if( m_InterfaceType == InterfaceType.eCard )
        {
            if (m_bShowEquipCard)
            {
                szIDs = UserData.Instance.CardGroup.GetUserCardIDs(); 
            }
            else
            {
                szIDs = UserData.Instance.Cards.GetUserCardIDs(); 
            }
        }
        else
        {
            szIDs = UserData.Instance.Cards.GetUserCardIDs(); 
        }

        // The four Down sort types walk the list forward from index 0, and every other type walks
        // it backward from the last index. With three IDs, OrderByAttackDown adds indices 0, 1, 2
        // and OrderByAttackUp adds 2, 1, 0. setCardSoft sets only the sort key, so this choice of
        // direction is the only thing that separates each Up and Down pair.
        bool bAsc = ( m_StrengthenOpData.m_eCardSortType == Common.UICardSortType.OrderByAttackDown ||
                      m_StrengthenOpData.m_eCardSortType == Common.UICardSortType.OrderByCostDown ||
                      m_StrengthenOpData.m_eCardSortType == Common.UICardSortType.OrderByHpDown ||
                      m_StrengthenOpData.m_eCardSortType == Common.UICardSortType.OrderByLevelDown );

        // An empty array makes the start equal the end (0 and 0 forward, -1 and -1 backward), so
        // the loop body never runs.
        int nLoopBeg = bAsc ? 0 : szIDs.Length - 1;
        int nLoopEnd = bAsc ? szIDs.Length : -1;
        // The callbacks must be in place before elements are added, because taps route through
        // OnSelectCardEquip.
        m_parentGrid.Init(OnSelectCardEquip, OnGUISeeDetails);
        while(nLoopBeg != nLoopEnd )
        {
            UserCardInfo info = UserData.Instance.Cards.GetUserCardInfo(szIDs[nLoopBeg]);

            // 判断是否显示
            bool bShow = isSelectStar(info.CardId , true ) && isSelectRace( info.CardId ) && isShowCard( info.UserCardId , info.Level);


            if (bShow)
            {
                bool bEquip = isInSelectCard( info.UserCardId );
                m_parentGrid.addCardElement(szIDs[nLoopBeg], info.Level, bEquip);
                showCount++;
            }
            if (bAsc)
            {
                nLoopBeg++;
            }
            else
            {
                nLoopBeg--;
            }
        }

        m_parentGrid.Recenter(true);

        // Depends on the size of the source array, not on how many elements passed the filters.
        if( 0 != szIDs.Length )
        {
            OnGUISeeDetails( true );
        }

        if( m_InterfaceType == InterfaceType.eCard )
        {
            // RequireReceiver makes Unity log an error if no component under this object handles
            // the message.
            this.gameObject.BroadcastMessage("OnGUIStar", m_StrengthenOpData.m_eCardStar, SendMessageOptions.RequireReceiver);
            this.gameObject.BroadcastMessage("OnGUICardRace", m_StrengthenOpData.m_eCardRace, SendMessageOptions.RequireReceiver);
        }
    }

    void ClearCardsRunes()
    {
        m_parentGrid.Clear();
        OnGUISeeDetails( false );
    }


    // 卡牌
    public bool OnSelectCardEquip(string id , bool isEquip )
    {

        if( m_InterfaceType == InterfaceType.eCard )
        {
            if (isEquip)
            {
                // In eCard mode the previously chosen element is told to unselect first, so at
                // most one card shows as selected.
                if( !string.IsNullOrEmpty( m_StrengthenOpData.m_strSelectCard ) )
                {
                    this.gameObject.BroadcastMessage("OnGUIDownCardEquip", m_StrengthenOpData.m_strSelectCard, SendMessageOptions.DontRequireReceiver);
                }
                m_StrengthenOpData.m_strSelectCard = id;
            }
            else
            {
                m_StrengthenOpData.m_strSelectCard = null;
            }
        }
        else if ( m_InterfaceType == InterfaceType.eEvolveBaseCard ) 
        {
            if( isEquip )
            {
                // Emptying the list before adding keeps the base card pick at one ID.
                ClearBaseCard();
                m_StrengthenOpData.m_strCardMaterial.Add( id );


            }
            else
            {
                m_StrengthenOpData.m_strCardMaterial.Remove( id );
            }
        }else if( m_InterfaceType == InterfaceType.eEvolveMaterialCard  )
        {
            if( isEquip )
            {
                // KeyCard is split on '_': part 0 is the card ID a material must have (checked in
                // isShowCard) and part 1 is the number needed. For a KeyCard whose part 1 is "2",
                // the first two taps are stored and a third opens the message box.
                UserCardInfo baseInfo = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strSelectCard);
                CardInfo baseCardInfo = Singleton<CardDataBase>.Instance.GetCardForID(baseInfo.CardId);
                string[] materials = baseCardInfo.KeyCard.Split('_');
                if ( m_StrengthenOpData.m_strCardNeedMaterial.Count != int.Parse(materials[1]) )
                {
                    m_StrengthenOpData.m_strCardNeedMaterial.Add( id );
                }
                else
                {
                    // 提示
					_moreMaterialId = id;
                    // The rejected ID is kept so the box's callback can unselect that grid
                    // element.
                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
                    {
                        Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
                        box.Init("EvolveMetrialCardEnough", "dialog_sclose");
                        box.SetCallback(HideCardNeedMaterialMore);
                    });
                }
            }
            else
            {
                m_StrengthenOpData.m_strCardNeedMaterial.Remove(id);
            }
        }

        setSelectNum();

        return true;
    }

	/// <summary>
	/// Last material ID rejected because the required count was already reached; read by
	/// HideCardNeedMaterialMore.
	/// </summary>
	string _moreMaterialId;

    /// <summary>
    /// Message box callback; its argument is ignored, and the broadcast returns the rejected
    /// element to its unselected look.
    /// </summary>
    void HideCardNeedMaterialMore(int i)
    {
		this.gameObject.BroadcastMessage("OnGUIDownCardEquip", _moreMaterialId, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Each stored ID is unselected in the grid before the list is cleared, so the grid visuals
    /// match the emptied list.
    /// </summary>
    void ClearBaseCard()
    {
        int count = m_StrengthenOpData.m_strCardMaterial.Count;
        for (int i = 0; i < count; i++)
        {
            this.gameObject.BroadcastMessage("OnGUIDownCardEquip", m_StrengthenOpData.m_strCardMaterial[i], SendMessageOptions.DontRequireReceiver);
        }

        m_StrengthenOpData.m_strCardMaterial.Clear();
    }

    /// <summary>
    /// With no selected element, the details panel and the exp label and sprite are hidden;
    /// otherwise only the details panel is shown again.
    /// </summary>
    void OnDragFinished()
    {
        if( null == m_parentGrid.SelectCardObj )
        {
            OnGUISeeDetails( false );
            m_labeExpNum.gameObject.SetActive(false);
            m_uisprExpRed.gameObject.SetActive(false);
            return;
        }
        else
        {
            OnGUISeeDetails( true );
        }
    }

    public void OnGUISeeDetails( bool bShow)
    {
        m_objCardSeeDetails.SetActive(bShow);
    }

    /// <summary>
    /// Opens the detail popup for the selected element, as a card or a rune by m_bIsEditCards, and
    /// only when both the user record and the database entry are found.
    /// </summary>
    void OnGUIClickDefDetails()
    {
        if (m_parentGrid.SelectCardObj)
        {
            if (m_bIsEditCards)
            {
                UICardElement element = m_parentGrid.SelectCardObj.GetComponent<UICardElement>();
                UserCardInfo info = UserData.Instance.Cards.GetUserCardInfo(element.ID);
                if (info != null)
                {
                    CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID(info.CardId);
                    if (cardInfo != null)
                    {
                        TiptopCardDetails.CreateCardID(element.ID);
                    }
                }
                else
                {
                    DebugLog.LogWarning("not find usercard...");
                }
            }
            else
            {
                UIRuneElement element = m_parentGrid.SelectCardObj.GetComponent<UIRuneElement>();
                UserRuneInfo info = UserData.Instance.Runes.GetUserRuneInfo(element.ID);
                if (info != null)
                {
                    RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(info.RuneId);
                    if (runeInfo != null)
                    {
                        TiptopCardDetails.CreateRuneID(element.ID);
                    }
                }
                else
                {
                    DebugLog.LogWarning("not find usercard...");
                }
            }
        }
    }

    void OnGUIClickOk()
    {
        // The screen closes before the callback runs, and the callback gets the same object that
        // was edited here.
        UISystem.Instance.Backward(gameObject);
        m_OnSelectInterfaceEnd(m_StrengthenOpData);
    }

    /// <summary>
    /// Builds the sort menu with the current type preselected; the pick comes back through
    /// OnClickCardSoftElement or OnClickRuneSoftElement.
    /// </summary>
    void OnGUIClickSoft()//	下拉菜单-排序
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/SelectGroup", (GameObject layer) =>
        {
            SelectGroup SG = layer.GetComponent<SelectGroup>();

            if (m_bIsEditCards)
            {
                SG.AddElement("cardArrange_1", (int)Common.UICardSortType.OrderByGetTime);
                SG.AddElement("cardArrange_6", (int)Common.UICardSortType.OrderByAttackDown);
                SG.AddElement("cardArrange_7", (int)Common.UICardSortType.OrderByAttackUp);
                SG.AddElement("cardArrange_8", (int)Common.UICardSortType.OrderByHpDown);
                SG.AddElement("cardArrange_8_5", (int)Common.UICardSortType.OrderByHpUp);
                SG.AddElement("cardArrange_9", (int)Common.UICardSortType.OrderByLevelDown);
                SG.AddElement("cardArrange_10", (int)Common.UICardSortType.OrderByLevelUp);
                SG.AddElement("cardArrange_2", (int)Common.UICardSortType.OrderByCostDown);
                SG.AddElement("cardArrange_3", (int)Common.UICardSortType.OrderByCostUp);
                SG.setSelectElement((int)m_StrengthenOpData.m_eCardSortType);
                SG.ShowGroup(OnClickCardSoftElement);
            }
            else
            {
                SG.AddElement("cardArrange_1", (int)Common.UIRuneSortType.OrderByGetTime);
                SG.AddElement("cardArrange_11", (int)Common.UIRuneSortType.OrderByLevelDown);
                SG.AddElement("cardArrange_12", (int)Common.UIRuneSortType.OrderByLevelUp);
                SG.AddElement("cardArrange_4", (int)Common.UIRuneSortType.OrderByStarDown);
                SG.AddElement("cardArrange_5", (int)Common.UIRuneSortType.OrderByStarUp);
                SG.setSelectElement((int)m_StrengthenOpData.m_eRuneSortType);
                SG.ShowGroup(OnClickRuneSoftElement);
            }
        });
    }

    /// <summary>
    /// Stores the new type, sets the sort key to match and rebuilds the grid.
    /// </summary>
    void OnClickCardSoftElement(int id)
    {
        if (m_bIsEditCards)
        {
            m_StrengthenOpData.m_eCardSortType = (Common.UICardSortType)id;
            setCardSoft();
            ReShowCardsRunes();
        }
    }

    /// <summary>
    /// Maps each Up and Down pair to one sort key on both Cards and CardGroup, leaving direction to
    /// setUserCards. Any other value falls back to OrderByGetTime and overwrites the stored type
    /// with it.
    /// </summary>
    void setCardSoft()
    {
        switch (m_StrengthenOpData.m_eCardSortType)
        {
            case Common.UICardSortType.OrderByAttackUp:
            case Common.UICardSortType.OrderByAttackDown:
                UserData.Instance.Cards.SetCardsSortType(CardSortType.OrderByAttack);
                UserData.Instance.CardGroup.SetCardsSortType(CardSortType.OrderByAttack);
                break;
            case Common.UICardSortType.OrderByHpUp:
            case Common.UICardSortType.OrderByHpDown:
                UserData.Instance.Cards.SetCardsSortType(CardSortType.OrderByHp);
                UserData.Instance.CardGroup.SetCardsSortType(CardSortType.OrderByHp);
                break;
            case Common.UICardSortType.OrderByCostUp:
            case Common.UICardSortType.OrderByCostDown:
                UserData.Instance.Cards.SetCardsSortType(CardSortType.OrderByCost);
                UserData.Instance.CardGroup.SetCardsSortType(CardSortType.OrderByCost);
                break;
            case Common.UICardSortType.OrderByLevelUp:
            case Common.UICardSortType.OrderByLevelDown:
                UserData.Instance.Cards.SetCardsSortType(CardSortType.OrderByLevel);
                UserData.Instance.CardGroup.SetCardsSortType(CardSortType.OrderByLevel);
                break;
            default:
                UserData.Instance.Cards.SetCardsSortType(CardSortType.OrderByGetTime);
                UserData.Instance.CardGroup.SetCardsSortType(CardSortType.OrderByGetTime);
                m_StrengthenOpData.m_eCardSortType = Common.UICardSortType.OrderByGetTime;
                break;
        }
    }

    void OnClickRuneSoftElement(int id)
    {
        if (!m_bIsEditCards)
        {
            m_StrengthenOpData.m_eRuneSortType = (Common.UIRuneSortType)id;
            setRuneSoft();
            ReShowCardsRunes();
        }
    }

    /// <summary>
    /// Same mapping for runes; values without their own case fall back to OrderByGetTime and are
    /// stored back.
    /// </summary>
    void setRuneSoft()
    {
        switch (m_StrengthenOpData.m_eRuneSortType)
        {
            case Common.UIRuneSortType.OrderByStarUp:
            case Common.UIRuneSortType.OrderByStarDown:
                UserData.Instance.Runes.SetRunesSortType(RuneSortType.OrderByStar);
                UserData.Instance.CardGroup.SetRunesSortType(RuneSortType.OrderByStar);
                break;
            case Common.UIRuneSortType.OrderByLevelUp:
            case Common.UIRuneSortType.OrderByLevelDown:
                UserData.Instance.Runes.SetRunesSortType(RuneSortType.OrderByLevel);
                UserData.Instance.CardGroup.SetRunesSortType(RuneSortType.OrderByLevel);
                break;
            default:
                UserData.Instance.Runes.SetRunesSortType(RuneSortType.OrderByGetTime);
                UserData.Instance.CardGroup.SetRunesSortType(RuneSortType.OrderByGetTime);
                m_StrengthenOpData.m_eRuneSortType = Common.UIRuneSortType.OrderByGetTime;
                break;
        }
    }


    /// <summary>
    /// Star menu shared by cards and runes; the preselected entry comes from whichever star filter
    /// is active.
    /// </summary>
    void OnGUIClickStar()
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/SelectGroup", (GameObject layer) =>
        {
            SelectGroup SG = layer.GetComponent<SelectGroup>();
            SG.AddElement("allStartLv", (int)Common.UIStar.eAllStar);
            SG.AddElement("startLv_1", (int)Common.UIStar.eOne);
            SG.AddElement("startLv_2", (int)Common.UIStar.eTwo);
            SG.AddElement("startLv_3", (int)Common.UIStar.eThree);
            SG.AddElement("startLv_4", (int)Common.UIStar.eFour);
            SG.AddElement("startLv_5", (int)Common.UIStar.eFive);

            if (m_bIsEditCards)
            {
                SG.setSelectElement((int)m_StrengthenOpData.m_eCardStar);
            }
            else
            {
                SG.setSelectElement((int)m_StrengthenOpData.m_eRuneStar);
            }

            SG.ShowGroup(OnClickStarElement);
        });
    }

    /// <summary>
    /// The star filter change also clears the all-select state, like the race and property
    /// handlers.
    /// </summary>
    void OnClickStarElement(int id)
    {
        if (m_bIsEditCards)
        {
            m_StrengthenOpData.m_eCardStar = (Common.UIStar)id;
        }
        else
        {
            m_StrengthenOpData.m_eRuneStar = (Common.UIStar)id;
        }
        ReShowCardsRunes();
        m_bEquipAll = false;
        m_AllSelect.isChecked = false;
    }


    /// <summary>
    /// Shows race choices for cards or property choices for runes, preselecting the stored value.
    /// </summary>
    void OnGUIClickRaceProperty()
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/SelectGroup", (GameObject layer) =>
        {
            SelectGroup SG = layer.GetComponent<SelectGroup>();

            if (m_bIsEditCards)
            {
                SG.AddElement("all_races", (int)Common.UICardRace.eAllRace);
                SG.AddElement("kindom", (int)Common.UICardRace.KingdomRace);        // 王国
                SG.AddElement("senlin", (int)Common.UICardRace.ForestRace);        // 森林
                SG.AddElement("hell", (int)Common.UICardRace.HellRace);          // 地狱
                SG.AddElement("manghuan", (int)Common.UICardRace.SavageRace);      // 盲幻
                SG.AddElement("special_Race", (int)Common.UICardRace.Special);
                SG.setSelectElement((int)m_StrengthenOpData.m_eCardRace);
                SG.ShowGroup(OnClickCardRaceElement);
            }
            else
            {
                SG.AddElement("all_qua", (int)Common.UIRuneProperty.eAllRuneProperty);
                SG.AddElement("g_qua", (int)Common.UIRuneProperty.SoilProperty);
                SG.AddElement("w_qua", (int)Common.UIRuneProperty.WaterProperty);
                SG.AddElement("wi_qua", (int)Common.UIRuneProperty.WindProperty);
                SG.AddElement("f_qua", (int)Common.UIRuneProperty.FireProperty);
                SG.setSelectElement((int)m_StrengthenOpData.m_eRuneProperty);
                SG.ShowGroup(OnClickRunePropertyElement);
            }
        });
    }

    void OnClickCardRaceElement(int id)
    {
        if (m_bIsEditCards)
        {
            m_StrengthenOpData.m_eCardRace = (Common.UICardRace)id;
            ReShowCardsRunes();
            m_bEquipAll = false;
            m_AllSelect.isChecked = false;
        }
    }

    void OnClickRunePropertyElement(int id)
    {
        if (!m_bIsEditCards)
        {
            m_StrengthenOpData.m_eRuneProperty = (Common.UIRuneProperty)id;
            ReShowCardsRunes();
            m_bEquipAll = false;
            m_AllSelect.isChecked = false;
        }
    }

    /// <summary>
    /// Clears the grid and hides details, rebuilds only the card list when m_bIsEditCards is set,
    /// and always refreshes the count.
    /// </summary>
    void ReShowCardsRunes()
    {
        ClearCardsRunes();
        if (m_bIsEditCards)
        {
            setUserCards();
        }
        setSelectNum();
    }


    /// <summary>
    /// eCard shows "0" or "1" depending on whether m_strSelectCard is empty; the evolve modes show
    /// their list size, so two stored materials give "2".
    /// </summary>
    void setSelectNum()
    {
		string[] szTxt = new string[1];
        if (m_InterfaceType == InterfaceType.eCard)
        {
            if (string.IsNullOrEmpty(m_StrengthenOpData.m_strSelectCard))
            {
                szTxt[0] = "0";
            }
            else
            {
                szTxt[0] = "1";
            }
        }
        else if (m_InterfaceType == InterfaceType.eEvolveBaseCard)
        {
			szTxt[0] = m_StrengthenOpData.m_strCardMaterial.Count.ToString();
        }
		else if( m_InterfaceType == InterfaceType.eEvolveMaterialCard )
		{
			szTxt[0] = m_StrengthenOpData.m_strCardNeedMaterial.Count.ToString();
		}

		m_SelectNum.Format(szTxt);
    }

    #region 技能匹配
    /// <summary>
    /// eAllStar passes without a lookup; otherwise the filter's integer value must equal the card's
    /// Star. Unknown card IDs and calls with isCard false return false.
    /// </summary>
    bool isSelectStar(string cardId , bool isCard )
	{
        if (isCard)
        {
            if (m_StrengthenOpData.m_eCardStar == Common.UIStar.eAllStar)
            {
                return true;
            }

            CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID( cardId );
            if( null != info && (int)m_StrengthenOpData.m_eCardStar == info.Star )
            {
                return true;
            }
        }
		return false;
	}


    /// <summary>
    /// eAllRace passes; otherwise the card's Race string is parsed to an integer and compared with
    /// the filter's integer value, and unknown cards fail.
    /// </summary>
    bool isSelectRace(string cardId)
    {
        if (m_StrengthenOpData.m_eCardRace == Common.UICardRace.eAllRace )
        {
            return true;
        }

        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(cardId);
        if (null != info && int.Parse(info.Race) == (int)m_StrengthenOpData.m_eCardRace)
        {
            return true;
        }

        return false;
	}

	/// <summary>
	/// Mode-specific visibility. eCard keeps cards at or above m_cn32EvolveLevel whose CanEvo is 1.
	/// eEvolveBaseCard drops cards in CardGroup and the selected card itself and keeps copies with
	/// the same CardId. eEvolveMaterialCard drops cards in CardGroup and keeps cards whose CardId
	/// equals part 0 of the base card's KeyCard.
	/// </summary>
	bool isShowCard(string userID, int level )
	{
        if( InterfaceType.eCard == m_InterfaceType )
        {
            // 判断是否已进化
            UserCardInfo userCardInfo = UserData.Instance.Cards.GetUserCardInfo(userID);
            if (userCardInfo == null)
            {
                return false;
            }
            CardInfo carddata = Singleton<CardDataBase>.Instance.GetCardForID(userCardInfo.CardId);
            if (carddata == null)
            {
                return false;
            }

            if (level >= CardInfo.m_cn32EvolveLevel && carddata.CanEvo == 1)
            {
                return true;
            }

            return false;
        }
        else if( m_InterfaceType == InterfaceType.eEvolveBaseCard )
        {
            if (UserData.Instance.CardGroup.GetUserCardInfo( userID    ) != null)
            {
                return false;
            }
            
            if( userID.Equals( m_StrengthenOpData.m_strSelectCard ) )
            {
                return false;
            }
            // Both lookups assume m_strSelectCard and userID resolve to user cards.
            UserCardInfo baseInfo = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strSelectCard);
            UserCardInfo userInfo = UserData.Instance.Cards.GetUserCardInfo(userID);

            if (userInfo.CardId == baseInfo.CardId)
            {
                return true;
            }
            return false;
        }
        else if( m_InterfaceType == InterfaceType.eEvolveMaterialCard )
        {
            if (UserData.Instance.CardGroup.GetUserCardInfo(userID) != null)
            {
                return false;
            }

            UserCardInfo baseInfo = UserData.Instance.Cards.GetUserCardInfo(m_StrengthenOpData.m_strSelectCard);
            CardInfo baseCardInfo = Singleton<CardDataBase>.Instance.GetCardForID(baseInfo.CardId);

            string[] materials = baseCardInfo.KeyCard.Split('_');

            UserCardInfo userInfo = UserData.Instance.Cards.GetUserCardInfo(userID);

            if (userInfo.CardId == materials[0])
            {
                return true;
            }
            return false;
        }

        // Reached only by a mode without its own branch, which passes every card.
        return true; 
	}
    #endregion

    /// <summary>
    /// Checks membership in the selection of the current mode, which is how setUserCards restores
    /// selected marks after a rebuild.
    /// </summary>
    bool isInSelectCard(string userID)
    {
        if (m_InterfaceType == InterfaceType.eCard)
        {
            return userID.Equals(m_StrengthenOpData.m_strSelectCard);
        }
        else if ( m_InterfaceType == InterfaceType.eEvolveBaseCard )
        { 
            return m_StrengthenOpData.m_strCardMaterial.Contains(userID);      
        }else if( m_InterfaceType == InterfaceType.eEvolveMaterialCard)
        {
            return m_StrengthenOpData.m_strCardNeedMaterial.Contains(userID);
        }
        return false;
    }

	/// <summary>
	/// True only in eCard mode for a known card below level 6 with fewer than 5 stars.
	/// </summary>
	bool isAllSelectCard( string cardId , int level )
	{
        if( m_InterfaceType != InterfaceType.eCard  )
        {
            return false;
        } 
        // 六级
        if( level >= 6 )
        {
            return false;
        }
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(cardId);
        if (null == info)
        {
            return false;
        }
        if (info.Star >= 5)
        {
            return false;
        }

        return true; 
	}

}
