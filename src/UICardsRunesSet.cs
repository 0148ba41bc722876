using UnityEngine;

/// <summary>
/// The card and rune set editor (CardGroup/CardsRunesSet) of the group shown on the deck screen:
/// the player's cards or runes in a list, and the deck's slots (as many as the level opens). A tap
/// on a listed card or rune equips it into a free slot or takes it out; a filled slot's detail
/// popup takes it out too. The back button saves the set (both slot rows) and goes back to the deck
/// screen, which reloads its groups; a deck whose cost is over the leadership is not saved (the
/// tutorial's LackOfCost) and the editor stays.
/// </summary>
public class UICardsRunesSet : MonoBehaviour
{
    public bool IsCreateNewGroud = false;

    public GameObject m_objCardPanel;
    public GameObject m_objRunePanel;
    public UICardPlaceMain m_UICardPlaceMain;
    public UIRunePlaceMain m_UIRunePlaceMain;
    public UIGrid m_CardGrid;
    public UIGrid m_RuneGrid;
    public GameObject m_objCardElement;
    public GameObject m_objRuneElement;

    private bool m_bShowCards = true;
    private UICardGroup m_UICardGroup;

    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
        UserData.Instance.RequestUserCards();
    }

    public void Init(bool bShowCards, UICardGroup cardGroup)
    {
        m_bShowCards = bShowCards;
        m_UICardGroup = cardGroup;
        m_objCardPanel.SetActive(bShowCards);
        m_objRunePanel.SetActive(!bShowCards);
    }

    /// <summary>The reply of RequestUserCards (the cards, then the runes).</summary>
    void OnGetUserCards(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }
        int level = UserData.Instance.Info.Level;
        CardGroupData group = null;
        if (!IsCreateNewGroud && UserData.Instance.CardGroup != null)
        {
            group = UserData.Instance.CardGroup.GetUserCardGroup(m_UICardGroup.NowGroupId);
        }
        m_UICardPlaceMain.Init();
        m_UICardPlaceMain.setMaxEquipNum(UserInfo.CardSlotThatLevel(level), UserInfo.CardNextSlotLevel(level));
        m_UIRunePlaceMain.Init();
        m_UIRunePlaceMain.setMaxEquipNum(UserInfo.RuneSlotThatLevel(level));
        if (group != null)
        {
            foreach (string id in group.GetUserCardIDs())
            {
                m_UICardPlaceMain.EquipCard(id);
            }
            foreach (string id in group.GetUserRuneIDs())
            {
                m_UIRunePlaceMain.EquipRune(id);
            }
        }
        if (m_bShowCards)
        {
            foreach (string id in UserData.Instance.Cards.GetUserCardIDs())
            {
                GameObject tile = Instantiate(m_objCardElement) as GameObject;
                tile.name = id;
                tile.transform.parent = m_CardGrid.transform;
                tile.transform.localScale = Vector3.one;
                UICardElement element = tile.GetComponent<UICardElement>();
                element.setCard(id, UserData.Instance.Cards.GetUserCardInfo(id).Level, m_UICardPlaceMain.FindCard(id));
                element.m_OnGUIClickCardEquip = OnCardEquip;
            }
            m_CardGrid.Reposition();
            ShowEffect();
        }
        else
        {
            foreach (string id in UserData.Instance.Runes.GetUserRuneIDs())
            {
                GameObject tile = Instantiate(m_objRuneElement) as GameObject;
                tile.name = id;
                tile.transform.parent = m_RuneGrid.transform;
                tile.transform.localScale = Vector3.one;
                UIRuneElement element = tile.GetComponent<UIRuneElement>();
                element.setRune(id, UserData.Instance.Runes.GetUserRuneInfo(id).Level, m_UIRunePlaceMain.FindRune(id));
                element.m_OnGUIClickRuneEquip = OnRuneEquip;
            }
            m_RuneGrid.Reposition();
        }
        Singleton<GuideSystem>.Instance.OnEvent(m_bShowCards ? GuideCondition.EnterSetCard : GuideCondition.EnterSetRune);
    }

    /// <summary>A listed card tapped: into the first free slot, or out of its slot.</summary>
    bool OnCardEquip(string id, bool bEquip)
    {
        return bEquip ? m_UICardPlaceMain.EquipCard(id) : m_UICardPlaceMain.UnEquipCard(id);
    }

    /// <summary>A listed rune tapped: into a free slot unless one of its kind is in, or out.</summary>
    bool OnRuneEquip(string id, bool bEquip)
    {
        return bEquip ? m_UIRunePlaceMain.EquipRune(id) : m_UIRunePlaceMain.UnEquipRune(id);
    }

    /// <summary>Sent up by a rune tile after its tap changed the slots.</summary>
    void OnEquipElement(CardLoop.EquipStruct es)
    {
        DebugLog.Log("UICardsRunesSet: rune " + es.id + (es.equip ? " in" : " out"));
    }

    /// <summary>Sent up by a tapped tile.</summary>
    void OnClickCard(Transform tile)
    {
    }

    /// <summary>"Take out" in a filled card slot's detail popup.</summary>
    void OnGUIUnEquipCard(string id)
    {
        m_UICardPlaceMain.UnEquipCard(id);
        gameObject.BroadcastMessage("OnGUIDownCardEquip", id, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>"Take out" in a filled rune slot's detail popup.</summary>
    void OnGUIUnEquipRune(string id)
    {
        m_UIRunePlaceMain.UnEquipRune(id);
        gameObject.BroadcastMessage("OnGUIDownRuneEquip", id, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Broadcast by the tiles after a change: each card shows its copies in the deck ("n/max").</summary>
    void ShowEffect()
    {
        if (!m_bShowCards)
        {
            return;
        }
        foreach (Transform tile in m_CardGrid.transform)
        {
            UICardElement element = tile.GetComponent<UICardElement>();
            element.showLimit(m_UICardPlaceMain.FindCardNum(element.cardId));
        }
    }

    /// <summary>The back button: saves the set unless it costs more than the leadership.</summary>
    void OnClickBack()
    {
        if (m_UICardPlaceMain.NowCost > m_UICardPlaceMain.AllCost)
        {
            Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.LackOfCost);
            return;
        }
        SaveGroup(IsCreateNewGroud ? "0" : m_UICardGroup.NowGroupId, m_UICardPlaceMain.GetEquipCards(), m_UIRunePlaceMain.GetEquipRunes(), delegate(Response res)
        {
            if (res.Success)
            {
                // A new group becomes the default, the group the deck screen shows.
                if (IsCreateNewGroud)
                {
                    UserData.Instance.Info.DefaultGroup = res.Data["GroupId"].ToString();
                }
                UISystem.Instance.Backward(gameObject);
                m_UICardGroup.OnGUIUpdateCardGroup();
            }
        });
    }

    /// <summary>
    /// Saves a group's cards and runes (card.php?do=SetCardGroup), the ids of the filled slots joined
    /// "A_B_C"; GroupId "0" makes a new group, whose id the reply gives.
    /// </summary>
    public static void SaveGroup(string groupId, string[] cards, string[] runes, HttpClient.OnResponse callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("GroupId", groupId);
        form.AddField("Cards", Join(cards));
        form.AddField("Runes", Join(runes));
        HttpClient.Instance.Request("card.php?do=SetCardGroup", form, callback);
    }

    /// <summary>The ids joined by "_", empty slots (null, or no slots at all) left out.</summary>
    static string Join(string[] ids)
    {
        return ids == null ? "" : string.Join("_", System.Array.FindAll(ids, id => id != null));
    }
}
