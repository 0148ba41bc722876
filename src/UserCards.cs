using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// The player's cards, from the "Cards" list of card.php?do=GetUserCards. The ids come out in the
/// order of the sort type: by get time the oldest first; by attack, HP, cost or level the highest
/// first (ties keep the get-time order). The card screens walk the list from the front for a "Down"
/// sort and from the back otherwise.
/// </summary>
public class UserCards
{
    List<UserCardInfo> m_listCards = new List<UserCardInfo>();
    Dictionary<string, UserCardInfo> m_objCards = new Dictionary<string, UserCardInfo>();
    string[] m_szSortedIDs;

    /// <summary>cards: a JSON array of owned cards (null or missing reads as none).</summary>
    public UserCards(JsonData cards)
    {
        int count = cards == null ? 0 : cards.Count;
        for (int i = 0; i < count; i++)
        {
            UserCardInfo info = new UserCardInfo(cards[i]);
            m_listCards.Add(info);
            m_objCards[info.UserCardId] = info;
        }
        m_szSortedIDs = SortCardIDs(m_listCards, CardSortType.OrderByGetTime);
    }

    /// <summary>The owned card of that id; null when the player has none.</summary>
    public UserCardInfo GetUserCardInfo(string userCardId)
    {
        UserCardInfo info;
        if (userCardId != null && m_objCards.TryGetValue(userCardId, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>The ids of all owned cards in the current sort order (a copy).</summary>
    public string[] GetUserCardIDs()
    {
        return (string[])m_szSortedIDs.Clone();
    }

    public void SetCardsSortType(CardSortType type)
    {
        m_szSortedIDs = SortCardIDs(m_listCards, type);
    }

    /// <summary>The ids of the cards in the order of the sort type (see the class).</summary>
    public static string[] SortCardIDs(IEnumerable<UserCardInfo> cards, CardSortType type)
    {
        IEnumerable<UserCardInfo> byTime = cards.OrderBy(c => IdNumber(c.UserCardId));
        IEnumerable<UserCardInfo> sorted;
        switch (type)
        {
            case CardSortType.OrderByAttack:
                sorted = byTime.OrderByDescending(c => AtLevel(c, true));
                break;
            case CardSortType.OrderByHp:
                sorted = byTime.OrderByDescending(c => AtLevel(c, false));
                break;
            case CardSortType.OrderByCost:
                sorted = byTime.OrderByDescending(c => Card(c) == null ? 0 : Card(c).Cost);
                break;
            case CardSortType.OrderByLevel:
                sorted = byTime.OrderByDescending(c => c.Level);
                break;
            default:
                sorted = byTime;
                break;
        }
        return sorted.Select(c => c.UserCardId).ToArray();
    }

    /// <summary>The card's attack (or HP) at its level, from the card table; 0 for an unknown card.</summary>
    public static int AtLevel(UserCardInfo card, bool attack)
    {
        CardInfo info = Card(card);
        if (info == null)
        {
            return 0;
        }
        int[] values = attack ? info.AttackArray : info.HpArray;
        if (values == null || values.Length == 0)
        {
            return 0;
        }
        int level = card.Level < 0 ? 0 : (card.Level >= values.Length ? values.Length - 1 : card.Level);
        return values[level];
    }

    static CardInfo Card(UserCardInfo card)
    {
        return Singleton<CardDataBase>.Instance.GetCardForID(card.CardId);
    }

    /// <summary>A numeric id as a number, so "10" comes after "9"; other ids count as 0.</summary>
    public static long IdNumber(string id)
    {
        long value;
        return long.TryParse(id, out value) ? value : 0;
    }
}
