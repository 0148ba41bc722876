/*
 * Drives the card-group screen. It fetches the player's card groups, lays them out as numbered
 * slots, and shows one slot's cards and runes with arrow, select, rename and buy controls. Loading
 * runs OnLoad, then RequestUserNewCardGroup, then OnGetUserNewCardGroup, which builds the slot
 * maps once through setCommonGroupData and then draws the current slot with setEquipCardsRunes.
 * Arrow moves go through DealDefaultCardGroup and ShowCardGroupView, which post the default group
 * and refetch. The select box posts real ids itself and shows placeholder or defence entries
 * directly. The slot maps, CurrentId and m_strNowGroupId are shared by all of these, and the maps
 * must be cleared before a refetch so they are rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class UICardGroup : MonoBehaviour {

    private const string m_strGroupRunesSetPrefab = "GUI/CardGroup/CardsRunesSet";

    public GameObject m_objNameSetPrefab;
    private GameObject m_objHeadersSet;
    private UICardsRunesSet m_UICradsRunesSet;

    /// <summary>
    /// Set by setEquipCardsRunes: true while a placeholder or unset defence slot is shown, false
    /// for a real group. showCardsRunesSet hands it to the cards/runes editor layer.
    /// </summary>
    private bool m_bIsCreateNewGroud = false;
    public UIRuneMain m_UIRuneMain = null;
    public UICardMain m_UICardMain = null;
    public UICardUserInfo m_UICardUserInfo = null;
    public UILabel m_CardName = null;
    public UIButton m_BuyCardGroup = null;
    public UIButton m_ChangeCardGroupName = null;
    public UIButton m_BtnLeft = null;
    public UIButton m_BtnRight = null;
    public UIButton m_SetCard = null;
    public UIButton m_SetRune = null;
    /// <summary>
    /// Maps a group id to its slot index; CardGroupIdIndexList is its inverse. Only
    /// setCommonGroupData fills it. Empty slots use the key "g" plus their index, so slot 2 becomes
    /// "g2". The defence group never gets an entry.
    /// </summary>
    private Dictionary<string, int> CardGroupIdList = new Dictionary<string, int>();
    private Dictionary<int, string> CardGroupIdIndexList = new Dictionary<int, string>();
    private int m_n32GetUserCardGroupCnt = 0;
    /// <summary>
    /// Shown-group marker: "0" after ClearData or on a placeholder slot, "d" on the unset defence
    /// slot, otherwise a group id. ShowCardGroupView also relies on it to hold the previous
    /// default, so a refused request can restore it.
    /// </summary>
    private string m_strNowGroupId = null;
    /// <summary>
    /// Id of the slot the arrows move from. It is kept across a refetch unless m_strNowGroupId is
    /// "0".
    /// </summary>
    private string CurrentId;
    public UISprite m_CardGroupNameBg = null;
    private JsonData[] GroupData;
    /// <summary>
    /// These four are 0 when the response lacks the key or sends 0. The rest of the code reads 0 as
    /// no war group, no defence group or no price.
    /// </summary>
    private int countryWarGroupId = 0;
    private int rmbGroupNum = 0;
    private int rmbGroupCash = 0;
    private int defenceGroupid = 0;
    private string[] g_szCardGroupTxtKey = new string[] { "势力战卡组", "第一卡组", "第二卡组", "第三卡组", "第四卡组" };
    /// <summary>
    /// Set by buyCardGroupBack so the next OnGetUserNewCardGroup keeps CurrentId on the shown slot
    /// instead of taking the default group.
    /// </summary>
    private bool BuyCard = false;
    void Awake()
    {
    }
    void Start()
    {
        if (m_CardGroupNameBg != null)
        {
            m_CardGroupNameBg.spriteName = "NewCardGroupNameBg";
            m_CardGroupNameBg.transform.localPosition = new Vector3(0, 0, 0);
        }
        ClearData();
    }
    void ClearData()
    {
        CardGroupIdList.Clear();
        CardGroupIdIndexList.Clear();
        // "0" tells OnGetUserNewCardGroup to take CurrentId from the default group on the next
        // response.
        m_strNowGroupId = "0";
    }
    void OnRefresh(UISystem.LoadOperation op)
    {

    }
    void OnGUIExitGardGroup()
    {
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.ClickButtonBack);
        UISystem.Instance.Backward(gameObject);
    }
    void OnGUIShowGroupSet()
    {
        showCardsRunesSet(true);
    }

    void OnGUIShowRunesSet()
    {
        showCardsRunesSet(false);
    }

    void OnGUIShowCardGroupChg()
    {
        
        // Fills the select box in slot order after the optional defence entry, so list positions
        // follow the arrow order.
        UISystem.Instance.CreateMessageBox("CommonWindows/SelectGroup", delegate(GameObject layer)
        {
            SelectGroup selectGroup = layer.GetComponent<SelectGroup>();
            // The defence entry is offered above level 11. "d" stands for a defence group the
            // server has not assigned yet.
            if (UserData.Instance.Info.Level >11)
            {
                if(defenceGroupid == 0)
                    selectGroup.AddElement1(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("DefineCardName"), "d");
                else
                    selectGroup.AddElement1(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("DefineCardName"), defenceGroupid.ToString());
            }
            // Indexes run 0..Count-1 without gaps because setCommonGroupData adds one entry per
            // slot. A name saved in PlayerPrefs under the group id replaces the numbered label.
            for (int i = 0; i < CardGroupIdIndexList.Keys.Count; i++)
            {
                Debug.Log("vvvvvvvvvvvvvvvvvvvvvvv   "+i+"     nnnnnnnnnnnnnnnnnnnn  "+CardGroupIdIndexList[i]);
               
                if(i==0)
                {
                    // Index 0 holds the war group when there is one, and its label comes from the
                    // language table.
                    if (CardGroupIdIndexList[0] == countryWarGroupId.ToString())
                        selectGroup.AddElement1(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("势力战卡组"), countryWarGroupId.ToString());
                    else if (!PlayerPrefs.HasKey(CardGroupIdIndexList[i]))
                    {
                        string[] parms = new string[1];
                        // With a war group at index 0, regular slots are numbered from their index
                        // (index 1 gives "1"). Without one, they are numbered from index+1 (index
                        // 0 gives "1").
                        if (countryWarGroupId != 0)
                            parms[0] = i.ToString();
                        else
                            parms[0] = (i + 1).ToString();
                        selectGroup.AddElement1(Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组"), parms), CardGroupIdIndexList[i]);
                    }
                    else
                        selectGroup.AddElement1(PlayerPrefs.GetString(CardGroupIdIndexList[i]), CardGroupIdIndexList[i]);
                }
                else if (!PlayerPrefs.HasKey(CardGroupIdIndexList[i]))
                {
                    string[] parms = new string[1];
                    if (countryWarGroupId != 0)
                        parms[0] = i.ToString();
                    else
                        parms[0] = (i + 1).ToString();
                    selectGroup.AddElement1(Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组"), parms), CardGroupIdIndexList[i]);
                }
                else
                    selectGroup.AddElement1(PlayerPrefs.GetString(CardGroupIdIndexList[i]), CardGroupIdIndexList[i]);
            }
            // Preselects the current default group and routes the choice to OnClickCardGroupChg1.
            selectGroup.setSelectElement1(UserData.Instance.Info.DefaultGroup);
            selectGroup.ShowGroup1(OnClickCardGroupChg1);
        });
    }

    /// <summary>
    /// An id with no group record shows the empty state through setEquipCardsRunes(null). Otherwise
    /// the id is posted as the new default, and the view changes only when the server accepts it.
    /// </summary>
    void OnClickCardGroupChg(int id)
    {
        
        if (UserData.Instance.CardGroup.GetUserCardGroup(id.ToString()) != null)
        {
            WWWForm form = new WWWForm();
            form.AddField("GroupId", id);
            HttpClient.Instance.Request("card.php?do=SetDefalutGroup", form, delegate(Response ret)
            {
                if (ret.Success)
                {
                    m_strNowGroupId = id.ToString();
                    UserData.Instance.Info.DefaultGroup = id.ToString();
                    setEquipCardsRunes(id.ToString());
                    m_UICardUserInfo.updateAck();
                }
            });
        }
        else
            setEquipCardsRunes(null);
    }

    void OnClickCardGroupChg1(string id)
    {
        
        Debug.Log("vcvcvcvcvcvcvcvcvcvcvcvcv    " + id);
        // Placeholder ("g…") and unset defence ("d") entries are only displayed locally and are
        // never posted as the default group.
        if (id.StartsWith("d") || id.StartsWith("g"))
            setEquipCardsRunes(id);
        else
        {
            
            WWWForm form = new WWWForm();
            form.AddField("GroupId", id);
            // State changes wait for the server. On failure nothing changes and the old slot stays
            // shown.
            HttpClient.Instance.Request("card.php?do=SetDefalutGroup", form, delegate(Response ret)
            {
                if (ret.Success)
                {
                    m_strNowGroupId = id;
                    UserData.Instance.Info.DefaultGroup = id;
                    setEquipCardsRunes(id);
                    m_UICardUserInfo.updateAck();
                }
            }
            );
        }
    }

    void OnGUIGetCardGroup()
    {
        UserData.Instance.RequestUserNewCardGroup();
    }

    /// <summary>
    /// Handles the group response requested by OnGUIGetCardGroup. A network or server failure
    /// closes the screen, since there is no slot data to draw.
    /// </summary>
    void OnGetUserNewCardGroup(Response ret)
    {
        if (ret.NetError)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.Instance.Backward(gameObject);
            return;
        }
        if (!ret.Success)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.Instance.Backward(gameObject);
            return;
        }
        UISystem.Instance.OnLoadOK(gameObject);
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterCardRuneGroup);

        UserData.Instance.GuideBuild11Start = false;
        // The maps are built only when empty. OnGUIUpdateCardGroup and buyCardGroupBack clear them
        // first, since Dictionary.Add would throw on the repeated ids.
        if (CardGroupIdList.Count == 0)
            setCommonGroupData(ret.Data);
        // After a purchase CurrentId stays as it was. Otherwise a "0" marker switches to the
        // default group, and any other marker keeps the slot set by the last move.
        if (BuyCard)
        {
            BuyCard = false;
        }
        else if (m_strNowGroupId == "0")
            CurrentId = UserData.Instance.Info.DefaultGroup;
        setEquipCardsRunes(CurrentId);
        m_UICardUserInfo.updateAck();
    }

    /// <summary>
    /// Turns the response into fixed slot positions whose count grows with level. Without a war
    /// group, level 20 gives 2 slots, and level 40 with RmbGroupNum 1 and a non-zero price gives
    /// 4+1+1 = 6. A war group adds one slot in every band except below 15. The server's group list
    /// has to fit in GroupData, or the copy runs past its end.
    /// </summary>
    void setCommonGroupData(JsonData data)
    {
        int defenceIndex = 0;
        if (data.Contains("legionWarGroupId"))
            countryWarGroupId = int.Parse(data["legionWarGroupId"].ToString());
        if (data.Contains("RmbGroupNum"))
            rmbGroupNum = int.Parse(data["RmbGroupNum"].ToString());
        if (data.Contains("RmbGroupCash"))
            rmbGroupCash = int.Parse(data["RmbGroupCash"].ToString());
        if (data.Contains("defenceGroupid"))
            defenceGroupid = int.Parse(data["defenceGroupid"].ToString());
        int n32UserLevel = UserData.Instance.Info.Level;
        if (countryWarGroupId == 0)
        {
            if (n32UserLevel < 35)
            {
                if (n32UserLevel < 15)
                    GroupData = new JsonData[1];
                else if (n32UserLevel >= 15 && n32UserLevel < 25)
                    GroupData = new JsonData[2];
                else if (n32UserLevel >= 25 && n32UserLevel < 35)
                    GroupData = new JsonData[3];
            }
            else
            {
                if (rmbGroupCash == 0)
                    GroupData = new JsonData[4 + rmbGroupNum];
                else
                    GroupData = new JsonData[4 + rmbGroupNum + 1];
            }
            // Without a defence group, groups keep the server order.
            if (defenceGroupid == 0)
            {
                for (int i = 0; i < data["Groups"].Count; i++)
                {
                    GroupData[i] = data["Groups"][i];
                }
            }
            else
            {
                // Finds the defence group's position; it is left out and later groups move down
                // one. For example, ids [101, 202, 303] with 202 as defence give slots [101, 303].
                for (int i = 0; i < data["Groups"].Count;i++)
                {
                    if (defenceGroupid == int.Parse(data["Groups"][i]["GroupId"].ToString()))
                    {
                        defenceIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < data["Groups"].Count; i++)
                {
                    if (defenceIndex > i)
                        GroupData[i] = data["Groups"][i];
                    else if (defenceIndex < i)
                        GroupData[i-1] = data["Groups"][i];
                }
            }
        }
        else
        {
            if (n32UserLevel < 35)
            {
                if (n32UserLevel < 15)
                    GroupData = new JsonData[1];
                else if (n32UserLevel >= 15 && n32UserLevel < 25)
                    GroupData = new JsonData[3];
                else if (n32UserLevel >= 25 && n32UserLevel < 35)
                    GroupData = new JsonData[4];
            }
            else if (n32UserLevel >= 35)
            {
                if (rmbGroupCash == 0)
                    GroupData = new JsonData[5 + rmbGroupNum];
                else
                    GroupData = new JsonData[5 + rmbGroupNum + 1];
            }

            if (defenceGroupid == 0)
            {
                // Moves the war group into slot 0 and swaps the former slot-0 entry into the war
                // group's old position.
                for (int i = 0; i < data["Groups"].Count; i++)
                {
                    if (countryWarGroupId == int.Parse(data["Groups"][i]["GroupId"].ToString()))
                    {
                        JsonData TempData = GroupData[0];
                        GroupData[0] = data["Groups"][i];
                        GroupData[i] = TempData;
                    }
                    else
                    {
                        GroupData[i] = data["Groups"][i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < data["Groups"].Count; i++)
                {
                    if (defenceGroupid == int.Parse(data["Groups"][i]["GroupId"].ToString()))
                    {
                        defenceIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < data["Groups"].Count; i++)
                {
                    if (defenceIndex > i)
                        GroupData[i] = data["Groups"][i];
                    else if (defenceIndex < i)
                        GroupData[i - 1] = data["Groups"][i];
                }
                // Does the same move to slot 0 after the defence group has been removed, passing
                // over null slots.
                for (int i = 0; i < GroupData.Length; i++)
                {
                    if (GroupData[i] != null && countryWarGroupId == int.Parse(GroupData[i]["GroupId"].ToString()))
                    {
                        JsonData TempData = GroupData[0];
                        GroupData[0] = GroupData[i];
                        GroupData[i] = TempData;
                    }
                    else
                    {
                        GroupData[i] = GroupData[i];
                    }
                }
            }

        }
        // Registers every slot both ways, with "g" plus the index for empty ones. For example,
        // level 20 with one group 101 gives {101:0, g1:1}.
        for (int i = 0; i < GroupData.Length; i++)
        {
            if (GroupData[i] != null)
            {
                CardGroupIdList.Add(GroupData[i]["GroupId"].ToString(), i);
                CardGroupIdIndexList.Add(i, GroupData[i]["GroupId"].ToString());
            }
            else
            {
                CardGroupIdList.Add("g" + i.ToString(), i);
                CardGroupIdIndexList.Add(i, "g" + i.ToString());
            }

        }
    }



    /// <summary>
    /// Both markers start at the default group, so OnGetUserNewCardGroup draws it once the request
    /// returns.
    /// </summary>
    void OnLoad(UISystem.LoadOperation op)
    {
        //加上这个,才能接受发过来的消息
        op.bInLoading = true;

        m_strNowGroupId = UserData.Instance.Info.DefaultGroup;
        CurrentId = UserData.Instance.Info.DefaultGroup;
        OnGUIGetCardGroup();
        m_UICardUserInfo.updateUserInfo();
    }

    void showCardsRunesSet(bool bShowCards)
    {
        UISystem.Instance.CreateLayer("CardGroup/CardsRunesSet", delegate(GameObject layer)
        {

            UICardsRunesSet cardsRunesSet = layer.GetComponent<UICardsRunesSet>();
            // The layer gets the create flag left by the last setEquipCardsRunes.
            cardsRunesSet.IsCreateNewGroud = m_bIsCreateNewGroud;
            cardsRunesSet.Init(bShowCards, this);
        });
    }

    public void OnGUIUpdateCardGroup()
    {
        // Clearing sets the marker to "0" and empties the maps, so the refetch rebuilds the slots
        // and returns to the default group.
        ClearData();
        OnGUIGetCardGroup();
    }

    public string NowGroupId
    {
        set
        {
            m_strNowGroupId = value;
        }
        get
        {
            return m_strNowGroupId;
        }
    }

    /// <summary>
    /// Draws one slot. It empties both equip panels, applies the level's slot limits, resets the
    /// buttons, writes the title, then branches on the id: placeholder "g…", unset defence "d", or
    /// a real group whose cards and runes are equipped. Each branch sets arrows and buttons and
    /// updates m_strNowGroupId and m_bIsCreateNewGroud, which the arrows and the editor layer read.
    /// </summary>
    void setEquipCardsRunes(string groupID)
    {
        CurrentId = groupID;
        m_UICardMain.cleanEquipCards();
        m_UIRuneMain.cleanEquipRunes();

        // Slot limits and the level that unlocks the next slot are set separately for cards and
        // runes.
        int n32MaxEquipNum = UserInfo.CardSlotThatLevel(UserData.Instance.Info.Level);
        int n32UpgradeNextLevel = UserInfo.CardNextSlotLevel(UserData.Instance.Info.Level);
        m_UICardMain.setMaxEquipNum(n32MaxEquipNum, n32UpgradeNextLevel);

        n32MaxEquipNum = UserInfo.RuneSlotThatLevel(UserData.Instance.Info.Level);
        n32UpgradeNextLevel = UserInfo.RuneNextSlotLevel(UserData.Instance.Info.Level);
        m_UIRuneMain.setMaxEquipNum(n32MaxEquipNum, n32UpgradeNextLevel);
        m_BtnLeft.gameObject.SetActive(true);
        m_BtnRight.gameObject.SetActive(true);
        m_BuyCardGroup.gameObject.SetActive(false);
        m_ChangeCardGroupName.gameObject.SetActive(false);
        m_SetCard.gameObject.SetActive(true);
        m_SetRune.gameObject.SetActive(true);
        if (groupID == null)
        {
            m_CardName.text = string.Empty;
            m_UICardMain.ClearInfo();
            return;
        }
        int parsedId;
        // Title without a saved name: the defence label for "d" or the defence id, otherwise "No."
        // plus the slot index and a numbered label. For example, no war group and index 1 give
        // "No.1" with the label filled with 2.
        if (!PlayerPrefs.HasKey(groupID))
        {
            m_CardName.text = string.Empty;
            string[] parms = new string[1];
            if (groupID.StartsWith("d") || (int.TryParse(groupID, out parsedId) && int.Parse(groupID) == defenceGroupid))
            {
                m_CardName.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("DefineCardName");
            }
            else if (countryWarGroupId != 0 )
            {
                // With a war group, index 0 is that group and gets its own label.
                if (CardGroupIdList[groupID] == 0)
                {
                    m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "   " + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("势力战卡组");
                }
                else
                {
                    parms[0] = CardGroupIdList[groupID].ToString();
                    m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "   " + Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组"), parms);
                }
            }
            else
            {
                parms[0] = (CardGroupIdList[groupID]+1).ToString();
                m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "   " + Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组"), parms);
            }
        }
        else
            m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "  " + PlayerPrefs.GetString(groupID);
        // Placeholder slot: there is nothing to equip, so rename stays hidden and the editor opens
        // in create mode.
        if (string.IsNullOrEmpty(groupID)||groupID.StartsWith("g"))
        {
            m_UICardMain.ClearInfo();
            m_ChangeCardGroupName.gameObject.SetActive(false);
            m_bIsCreateNewGroud = true;
            m_strNowGroupId = "0";
            UISystem.Instance.BroadcastMessage("UpdateGroupId", "No." + CardGroupIdList[groupID].ToString());
            // At level 35 and above the last placeholder is the purchasable slot. When
            // UserData.Instance.CardGroup has a price, the buy button replaces the card and rune
            // setters.
            if (UserData.Instance.Info.Level >= 35)
            {
                if (CardGroupIdList[groupID] == (CardGroupIdList.Count - 1))
                {
                    m_BtnRight.gameObject.SetActive(false);
                    if (UserData.Instance.CardGroup.RmbGroupCash == 0)
                    {
                        m_BuyCardGroup.gameObject.SetActive(false);
                        m_SetCard.gameObject.SetActive(true);
                        m_SetRune.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BuyCardGroup.gameObject.SetActive(true);
                        m_UICardMain.cleanEquipCards();
                        m_UIRuneMain.cleanEquipRunes();
                        m_SetCard.gameObject.SetActive(false);
                        m_SetRune.gameObject.SetActive(false);
                    }

                }
            }
            else
            {
                if (CardGroupIdList[groupID] == (CardGroupIdList.Count - 1))
                {
                    m_BtnRight.gameObject.SetActive(false);
                }
            }
                return;
        }
        // The unset defence slot sits left of index 0, so the left arrow is hidden and the right
        // one leads to index 0.
        if (groupID.StartsWith("d"))
        {
            m_UICardMain.ClearInfo();
            m_ChangeCardGroupName.gameObject.SetActive(false);
            m_bIsCreateNewGroud = true;
            m_strNowGroupId = "d";
            UISystem.Instance.BroadcastMessage("UpdateGroupId", "D");
            if (UserData.Instance.Info.Level >= 11)
            {
                m_BtnRight.gameObject.SetActive(true);
                m_BuyCardGroup.gameObject.SetActive(false);
                m_SetCard.gameObject.SetActive(true);
                m_SetRune.gameObject.SetActive(true);
                m_BtnLeft.gameObject.SetActive(false);
            }
            return;
        }
        // From here groupID has to be numeric, since int.Parse and the group record lookup expect
        // a real group.
        UICardMain.m_isZero = false;
        EditCardModel.Instance.CurrentEditCardGroupId = groupID;
        m_strNowGroupId = groupID;
        m_bIsCreateNewGroud = false;
        // The defence group has no slot index, so it is broadcast as "D".
        if (defenceGroupid == int.Parse(groupID))
        {
            UISystem.Instance.BroadcastMessage("UpdateGroupId", "D");
        }
        else
        {
            UISystem.Instance.BroadcastMessage("UpdateGroupId", "No." + CardGroupIdList[groupID].ToString());
        }
        string[] cardIds = UserData.Instance.CardGroup.GetUserCardGroup(groupID).GetUserCardIDs();
        m_UICardMain.Clear();
        for (int i = 0; i < cardIds.Length; i++)
        {
            m_UICardMain.EquipCard(cardIds[i]);
        }



        // Runes come from the default group's record. On the OnClickCardGroupChg1 and
        // DealDefaultCardGroup paths the default was already set to groupID.
        string[] runeIds = UserData.Instance.CardGroup.GetUserCardGroup(UserData.Instance.Info.DefaultGroup).GetUserRuneIDs();

        for (int i = 0; i < runeIds.Length; i++)
        {
            m_UIRuneMain.EquipRune(runeIds[i]);
        }
        // The war group offers neither rename nor buy.
        if (groupID == countryWarGroupId.ToString())
        {
            m_BuyCardGroup.gameObject.SetActive(false);
            m_ChangeCardGroupName.gameObject.SetActive(false);
        }
        else
        {
            m_ChangeCardGroupName.gameObject.SetActive(true);
        }
        // Below level 11 there is no defence entry, so index 0 is the left end of the row.
        if (UserData.Instance.Info.Level < 11)
        {
            if (CardGroupIdList[groupID] == 0)
                m_BtnLeft.gameObject.SetActive(false);
            if (CardGroupIdList[groupID] == CardGroupIdList.Count - 1)
                m_BtnRight.gameObject.SetActive(false);
        }
        else if (string.IsNullOrEmpty(groupID) || groupID.StartsWith("d") || (int.Parse(groupID) == defenceGroupid))
        {
            // From level 11 the defence group is the left end, and its right arrow leads to index
            // 0.
            m_ChangeCardGroupName.gameObject.SetActive(false);
            m_BtnRight.gameObject.SetActive(true);
            m_BtnLeft.gameObject.SetActive(false);
        }
        else
        {
            if (CardGroupIdList[groupID] == 0)
            {
                // Index 0 keeps its left arrow, which leads to the defence entry.
                m_BtnLeft.gameObject.SetActive(true);
            }
            if (CardGroupIdList[groupID] == CardGroupIdList.Count - 1)
            {
                m_BtnRight.gameObject.SetActive(false);
            }
        }

        
    }


    /// <summary>
    /// Posts the stored default group. On success it refetches, so OnGetUserNewCardGroup redraws
    /// CurrentId. On failure the default is put back from m_strNowGroupId.
    /// </summary>
    void ShowCardGroupView()
    {
        UISystem.Instance.ShowLoading(gameObject);
        WWWForm form = new WWWForm();
        form.AddField("GroupId", UserData.Instance.Info.DefaultGroup);
        HttpClient.Instance.Request("card.php?do=SetDefalutGroup", form, delegate(Response ret)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            if (ret.Success)
            {
                m_strNowGroupId = UserData.Instance.Info.DefaultGroup;
                OnGUIGetCardGroup();
            }
            else
            {
                UserData.Instance.Info.DefaultGroup = m_strNowGroupId;
            }
        });

    }

    /// <summary>
    /// Moves one slot left, and from index 0 to the defence entry. For example, index 2 goes to
    /// CardGroupIdIndexList[1].
    /// </summary>
    void OnCardGroupLeftBtn()
    {
        if (CurrentId == CardGroupIdIndexList[0])
        {
            if (defenceGroupid == 0)
                DealDefaultCardGroup("d");
            else
                DealDefaultCardGroup(defenceGroupid.ToString());
        }
        else
            DealDefaultCardGroup(CardGroupIdIndexList[CardGroupIdList[CurrentId] - 1]);
    }

    /// <summary>
    /// Moves one slot right, and from the defence entry to index 0. On the last slot index+1 has no
    /// entry, which is why setEquipCardsRunes hides the right arrow there.
    /// </summary>
    void OnCardGroupRightBtn()
    {

        if (CurrentId.StartsWith("g"))
            DealDefaultCardGroup(CardGroupIdIndexList[CardGroupIdList[CurrentId] + 1]);
        else if (CurrentId.StartsWith("d") || int.Parse(CurrentId) == defenceGroupid)
            DealDefaultCardGroup(CardGroupIdIndexList[0]);
        else
            DealDefaultCardGroup(CardGroupIdIndexList[CardGroupIdList[CurrentId] + 1]);
    }

    /// <summary>
    /// Only real group ids become the new default; "g" and "d" just reload the view, and CurrentId
    /// keeps the target. The default before is kept as the group a refusal goes back to, as the
    /// shown one may be "0" or "d".
    /// </summary>
    void DealDefaultCardGroup(string id)
    {
        Debug.Log("CurrentIdxxxxxxxxxxxxxxxxxxx:" + id);
        CurrentId = id;
        m_strNowGroupId = UserData.Instance.Info.DefaultGroup;
        if (id.StartsWith("g"))
        {
            ShowCardGroupView();
        }
        else if (id.StartsWith("d"))
        {
            ShowCardGroupView();
        }
        else
        {
            UserData.Instance.Info.DefaultGroup = id;
            ShowCardGroupView();
        }
    }

    //加弹框
    void OnGUIShowCardGroupChangeName()
    {
        // The rename dialog becomes a child of this screen, offset by -10 on z.
        m_objHeadersSet = Instantiate(m_objNameSetPrefab) as GameObject;
        m_objHeadersSet.transform.parent = gameObject.transform;
        m_objHeadersSet.transform.localScale = Vector3.one;
        m_objHeadersSet.transform.localPosition = new Vector3(0f, 0f, -10f);
        m_objHeadersSet.GetComponent<ChangeCardGroupName>().Init();
    }

    //改变姓名
    private void UICardGroupChangeName()
    {
        // Names are kept in PlayerPrefs under the group id, the same key the select box and
        // setEquipCardsRunes read.
        if (!PlayerPrefs.HasKey(CurrentId))
            m_CardName.text = "No." + CardGroupIdList[CurrentId].ToString();
        else
            m_CardName.text = "No." + CardGroupIdList[CurrentId].ToString() + "  " + PlayerPrefs.GetString(CurrentId);
    }
    //卡组购买
    void OnGUIShowCardGroupBuy()
    {
        // Shows the price from UserData and routes the answer to buyCardGroup.
        UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_Buy_MsgBox", delegate(GameObject layer)
        {
            Agree_Cancel_Buy_MsgBox agree_Cancel_Buy_MsgBox = layer.GetComponent<Agree_Cancel_Buy_MsgBox>();
            string[] parms = new string[1];
            parms[0] = UserData.Instance.CardGroup.RmbGroupCash.ToString();

            agree_Cancel_Buy_MsgBox.Init("buyNewCardGroup", parms);
            agree_Cancel_Buy_MsgBox.SetCallback(buyCardGroup);
        }
        );
    }
    void buyCardGroup(int btnIndex)
    {
        // Only button index 1 sends the purchase.
        if (btnIndex == 1)
        {
            UISystem.Instance.ShowLoading(gameObject);
            HttpClient.Instance.Request(Url.NEWCARDGROUP_BUYNEWCARD, null, buyCardGroupBack);
        }
    }
    void buyCardGroupBack(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError)
        {
            return;
        }
        if (!res.Success)
        {
            return;
        }
        // Cash is reduced locally by the price. The maps are emptied and BuyCard is set, so the
        // refetch rebuilds the slots and stays on CurrentId.
        UserData.Instance.Info.Cash = UserData.Instance.Info.Cash - UserData.Instance.CardGroup.RmbGroupCash;
        CardGroupIdIndexList.Clear();
        CardGroupIdList.Clear();
        BuyCard = true;
        UserData.Instance.RequestUserNewCardGroup();
    }
}
