using UnityEngine;

/// <summary>
/// The card and rune set editor (CardGroup/CardsRunesSet) of the group shown on the deck screen:
/// the player's cards or runes in a list, and the deck's slots (as many as the level opens). A tap
/// on a listed card or rune equips it into a free slot or takes it out; a filled slot's detail
/// popup takes it out too. The edit stays on the client: no request saves a set.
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
        if (m_bShowCards)
        {
            m_UICardPlaceMain.Init();
            m_UICardPlaceMain.setMaxEquipNum(UserInfo.CardSlotThatLevel(level), UserInfo.CardNextSlotLevel(level));
            if (group != null)
            {
                foreach (string id in group.GetUserCardIDs())
                {
                    m_UICardPlaceMain.EquipCard(id);
                }
            }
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
            m_UIRunePlaceMain.Init();
            m_UIRunePlaceMain.setMaxEquipNum(UserInfo.RuneSlotThatLevel(level));
            if (group != null)
            {
                foreach (string id in group.GetUserRuneIDs())
                {
                    m_UIRunePlaceMain.EquipRune(id);
                }
            }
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

    void OnClickBack()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
