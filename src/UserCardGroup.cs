using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's decks, from the card-group replies (card.php?do=GetCardGroup and GetNewCardGroup):
/// {Groups: [CardGroupData...], legionWarGroupId, RmbGroupNum, RmbGroupCash, defenceGroupid}, with
/// the owned cards and runes that the decks hold, and each deck's total attack and HP.
/// </summary>
public class UserCardGroup
{
    public JsonData m_pobjData;
    List<CardGroupData> m_listGroups = new List<CardGroupData>();
    Dictionary<string, CardGroupData> m_objGroups = new Dictionary<string, CardGroupData>();
    List<UserCardInfo> m_listCards = new List<UserCardInfo>();
    Dictionary<string, UserCardInfo> m_objCards = new Dictionary<string, UserCardInfo>();
    Dictionary<string, UserRuneInfo> m_objRunes = new Dictionary<string, UserRuneInfo>();
    string[] m_szSortedCardIDs;

    public UserCardGroup(JsonData data)
    {
        m_pobjData = data;
        JsonData groups = data["Groups"];
        int count = groups == null ? 0 : groups.Count;
        for (int i = 0; i < count; i++)
        {
            CardGroupData group = new CardGroupData(groups[i]);
            m_listGroups.Add(group);
            m_objGroups[group.GroupId] = group;
            AddCards(groups[i]["UserCardInfo"]);
            AddRunes(groups[i]["UserRuneInfo"]);
        }
        m_szSortedCardIDs = UserCards.SortCardIDs(m_listCards, CardSortType.OrderByGetTime);
    }

    void AddCards(JsonData cards)
    {
        int count = cards == null ? 0 : cards.Count;
        for (int i = 0; i < count; i++)
        {
            UserCardInfo info = new UserCardInfo(cards[i]);
            // A card in two decks is listed once.
            if (!m_objCards.ContainsKey(info.UserCardId))
            {
                m_objCards[info.UserCardId] = info;
                m_listCards.Add(info);
            }
        }
    }

    void AddRunes(JsonData runes)
    {
        int count = runes == null ? 0 : runes.Count;
        for (int i = 0; i < count; i++)
        {
            UserRuneInfo info = new UserRuneInfo(runes[i]);
            m_objRunes[info.UserRuneId] = info;
        }
    }

    /// <summary>The deck of that id; null when there is none.</summary>
    public CardGroupData GetUserCardGroup(string groupId)
    {
        CardGroupData group;
        if (groupId != null && m_objGroups.TryGetValue(groupId, out group))
        {
            return group;
        }
        return null;
    }

    /// <summary>The deck ids in the server's order.</summary>
    public string[] GetUserCardGroupIDs()
    {
        string[] ids = new string[m_listGroups.Count];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = m_listGroups[i].GroupId;
        }
        return ids;
    }

    /// <summary>An owned card that some deck holds; null otherwise.</summary>
    public UserCardInfo GetUserCardInfo(string userCardId)
    {
        UserCardInfo info;
        if (userCardId != null && m_objCards.TryGetValue(userCardId, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>An owned rune that some deck holds; null otherwise.</summary>
    public UserRuneInfo GetUserRuneInfo(string userRuneId)
    {
        UserRuneInfo info;
        if (userRuneId != null && m_objRunes.TryGetValue(userRuneId, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>The ids of the cards in any deck, in the card sort order (as UserCards sorts).</summary>
    public string[] GetUserCardIDs()
    {
        return (string[])m_szSortedCardIDs.Clone();
    }

    public void SetCardsSortType(CardSortType type)
    {
        m_szSortedCardIDs = UserCards.SortCardIDs(m_listCards, type);
    }

    /// <summary>Set beside the card order; no screen of the files lists the deck runes by it, so it changes nothing.</summary>
    public void SetRunesSortType(RuneSortType type)
    {
    }

    /// <summary>The legion-war (country war) deck's id; "0" when there is none.</summary>
    public string WarGroupid
    {
        get
        {
            return m_pobjData["legionWarGroupId"] == null ? "0" : m_pobjData["legionWarGroupId"].ToString();
        }
    }

    /// <summary>The cash price of one more deck slot; 0 when no slot can be bought.</summary>
    public int RmbGroupCash
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "RmbGroupCash");
        }
    }

    /// <summary>The deck's total attack: each card's attack at its level; 0 for an unknown deck.</summary>
    public int GetAttack(string groupId)
    {
        return Total(groupId, true);
    }

    /// <summary>The deck's total energy, the HP of its cards at their levels; 0 for an unknown deck.</summary>
    public int GetEnergy(string groupId)
    {
        return Total(groupId, false);
    }

    int Total(string groupId, bool attack)
    {
        CardGroupData group = GetUserCardGroup(groupId);
        if (group == null)
        {
            return 0;
        }
        int total = 0;
        foreach (string id in group.GetUserCardIDs())
        {
            UserCardInfo card = GetUserCardInfo(id);
            if (card != null)
            {
                total += UserCards.AtLevel(card, attack);
            }
        }
        return total;
    }
}
