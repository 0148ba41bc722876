using System;
using UnityEngine;

/// <summary>
/// The strengthen room's picker. It lists the player's cards or runes (reloaded from the server on
/// open) and edits the StrengthenOpData it is given in place: the card or rune to strengthen
/// (eCard, eRune: one at a time) or the cards or runes to use up (eCardMaterial, eRuneMaterial: any
/// number; never the target, nor what a deck holds). The back button hands the selection back.
/// </summary>
public class SelectInterface : MonoBehaviour
{
    public enum InterfaceType
    {
        eCard,
        eRune,
        eCardMaterial,
        eRuneMaterial,
    }

    public CardLoop m_parentGrid;
    public UIGrid m_RuneGrid;
    public GameObject m_objRuneElement;
    public StringIDLabel m_Title;
    public StringIDLabel m_SelectNum;

    StrengthenOpData m_StrengthenOpData;
    InterfaceType m_InterfaceType;
    Action<StrengthenOpData> m_OnSelectEnd;
    int m_n32From;

    void OnLoad(UISystem.LoadOperation op)
    {
        // The screen stays loading until OnGetUserCards reports OnLoadOK once the card request
        // answers.
        op.bInLoading = true;
    }

    /// <summary>
    /// from: 1 the strengthen screen, which may not use up locked cards; 2 the sell screen, which
    /// lists them and refuses them itself.
    /// </summary>
    public void Init(StrengthenOpData opData, InterfaceType type, Action<StrengthenOpData> callback, int from)
    {
        m_StrengthenOpData = opData;
        m_InterfaceType = type;
        m_OnSelectEnd = callback;
        m_n32From = from;
        switch (type)
        {
            case InterfaceType.eCard:
                m_Title.stringID = "选择强化卡牌";
                break;
            case InterfaceType.eRune:
                m_Title.stringID = "选择强化符文";
                break;
            case InterfaceType.eCardMaterial:
                m_Title.stringID = "选择材料卡牌";
                break;
            default:
                m_Title.stringID = "选择材料符文";
                break;
        }
        // $0 is filled by setSelectNum through Format.
        m_SelectNum.stringID = "已选择$0张";
        setSelectNum();
        // Only one grid shows: cards for eCard and eCardMaterial, runes for the other two.
        m_parentGrid.gameObject.SetActive(isCards());
        m_RuneGrid.gameObject.SetActive(!isCards());
        // The reply arrives in OnGetUserCards.
        UserData.Instance.RequestUserCards();
    }

    /// <summary>The cards and runes, loaded by UserData.RequestUserCards; a failure steps back.</summary>
    void OnGetUserCards(Response ret)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (ret.NetError || !ret.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }
        if (isCards())
        {
            setUserCards();
        }
        else
        {
            setUserRunes();
        }
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterSelectInterface, m_parentGrid.m_CardLoopIWrapper);
    }

    bool isCards()
    {
        return m_InterfaceType == InterfaceType.eCard || m_InterfaceType == InterfaceType.eCardMaterial;
    }

    void setUserCards()
    {
        // Cleared first so a reload does not add a second set of tiles.
        m_parentGrid.Clear();
        m_parentGrid.Init(OnSelectCardEquip, null);
        foreach (string id in UserData.Instance.Cards.GetUserCardIDs())
        {
            UserCardInfo info = UserData.Instance.Cards.GetUserCardInfo(id);
            if (isShowCard(id))
            {
                m_parentGrid.addCardElement(id, info.Level, isInSelect(id));
                // Relies on addCardElement appending the new tile as the grid's last child; the
                // name lets a tile be found by card id.
                m_parentGrid.transform.GetChild(m_parentGrid.transform.childCount - 1).name = "CardElement_" + id;
            }
        }
        m_parentGrid.Recenter(true);
    }

    void setUserRunes()
    {
        foreach (string id in UserData.Instance.Runes.GetUserRuneIDs())
        {
            if (!isShowRune(id))
            {
                continue;
            }
            GameObject tile = Instantiate(m_objRuneElement) as GameObject;
            tile.name = "RuneElement_" + id;
            tile.transform.parent = m_RuneGrid.transform;
            tile.transform.localScale = Vector3.one;
            UIRuneElement element = tile.GetComponent<UIRuneElement>();
            element.setRune(id, UserData.Instance.Runes.GetUserRuneInfo(id).Level, isInSelect(id));
            // Every tap stands; OnEquipElement, sent up by the tile, records it.
            element.m_OnGUIClickRuneEquip = delegate { return true; };
        }
        m_RuneGrid.Reposition();
    }

    bool isShowCard(string id)
    {
        if (m_InterfaceType == InterfaceType.eCard)
        {
            return true;
        }
        // Materials never include the chosen target or a card held by a deck.
        if (id == m_StrengthenOpData.m_strSelectCard || inDeck(id, true))
        {
            return false;
        }
        // From the sell screen (2) locked cards are listed; from the strengthen screen (1) they
        // are hidden.
        return m_n32From == 2 || !UserData.Instance.cardLockList.ContainsKey(id);
    }

    bool isShowRune(string id)
    {
        if (m_InterfaceType == InterfaceType.eRune)
        {
            return true;
        }
        return id != m_StrengthenOpData.m_strSelectRune && !inDeck(id, false);
    }

    bool inDeck(string id, bool card)
    {
        UserCardGroup decks = UserData.Instance.CardGroup;
        if (decks == null)
        {
            // With no deck data, no card or rune counts as held by a deck.
            return false;
        }
        return card ? decks.GetUserCardInfo(id) != null : decks.GetUserRuneInfo(id) != null;
    }

    bool isInSelect(string id)
    {
        switch (m_InterfaceType)
        {
            case InterfaceType.eCard:
                return id == m_StrengthenOpData.m_strSelectCard;
            case InterfaceType.eRune:
                return id == m_StrengthenOpData.m_strSelectRune;
            case InterfaceType.eCardMaterial:
                return m_StrengthenOpData.FindCard(id);
            default:
                return m_StrengthenOpData.FindRune(id);
        }
    }

    /// <summary>A card tile's tap (CardLoop callback): picking a new target drops the old one.</summary>
    bool OnSelectCardEquip(string id, bool isEquip)
    {
        if (m_InterfaceType == InterfaceType.eCard)
        {
            // Only one target is kept, so the old target's tile is told to drop its mark; no
            // receiver is required.
            if (isEquip && !string.IsNullOrEmpty(m_StrengthenOpData.m_strSelectCard))
            {
                gameObject.BroadcastMessage("OnGUIDownCardEquip", m_StrengthenOpData.m_strSelectCard, SendMessageOptions.DontRequireReceiver);
            }
            m_StrengthenOpData.m_strSelectCard = isEquip ? id : null;
            // A card that becomes the target leaves the materials, so it is never both.
            m_StrengthenOpData.m_strCardMaterial.Remove(id);
        }
        else if (isEquip)
        {
            m_StrengthenOpData.m_strCardMaterial.Add(id);
        }
        else
        {
            m_StrengthenOpData.m_strCardMaterial.Remove(id);
        }
        setSelectNum();
        // Returning true lets every tap stand.
        return true;
    }

    /// <summary>A rune tile's tap, sent up by UIRuneElement.</summary>
    void OnEquipElement(CardLoop.EquipStruct es)
    {
        if (m_InterfaceType == InterfaceType.eRune)
        {
            // As for cards: the old target rune's tile is told to unmark before the new one
            // replaces it.
            if (es.equip && !string.IsNullOrEmpty(m_StrengthenOpData.m_strSelectRune))
            {
                gameObject.BroadcastMessage("OnGUIDownRuneEquip", m_StrengthenOpData.m_strSelectRune, SendMessageOptions.DontRequireReceiver);
            }
            m_StrengthenOpData.m_strSelectRune = es.equip ? es.id : null;
            m_StrengthenOpData.m_strRuneMaterial.Remove(es.id);
        }
        else if (es.equip)
        {
            m_StrengthenOpData.m_strRuneMaterial.Add(es.id);
        }
        else
        {
            m_StrengthenOpData.m_strRuneMaterial.Remove(es.id);
        }
        setSelectNum();
    }

    /// <summary>Sent up by every tapped tile: the tutorial's "tap a card" step.</summary>
    void OnClickCard(Transform tile)
    {
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.ClickCard, m_parentGrid.m_CardLoopIWrapper);
    }

    void setSelectNum()
    {
        int count;
        switch (m_InterfaceType)
        {
            case InterfaceType.eCard:
                // A target counts as 0 or 1; materials count every entry.
                count = string.IsNullOrEmpty(m_StrengthenOpData.m_strSelectCard) ? 0 : 1;
                break;
            case InterfaceType.eRune:
                count = string.IsNullOrEmpty(m_StrengthenOpData.m_strSelectRune) ? 0 : 1;
                break;
            case InterfaceType.eCardMaterial:
                count = m_StrengthenOpData.m_strCardMaterial.Count;
                break;
            default:
                count = m_StrengthenOpData.m_strRuneMaterial.Count;
                break;
        }
        m_SelectNum.Format(count.ToString());
    }

    void OnClickBackButton()
    {
        // The caller gets back the same object it passed in, edited in place, before the screen
        // steps back.
        m_OnSelectEnd(m_StrengthenOpData);
        UISystem.Instance.Backward(gameObject);
    }
}
