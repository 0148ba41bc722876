using System.Collections.Generic;
using LitJson;

/// <summary>
/// One deck (card group) of the card-group reply: {GroupId, UserCardInfo: [owned cards in slot
/// order], UserRuneInfo: [owned runes in slot order]}.
/// </summary>
public class CardGroupData
{
    public JsonData m_pobjData;

    public CardGroupData(JsonData data)
    {
        m_pobjData = data;
    }

    public string GroupId
    {
        get
        {
            return Common.JsonText(m_pobjData, "GroupId");
        }
    }

    /// <summary>The user card ids of the deck in slot order.</summary>
    public string[] GetUserCardIDs()
    {
        return IDs("UserCardInfo", "UserCardId");
    }

    /// <summary>The user rune ids of the deck in slot order.</summary>
    public string[] GetUserRuneIDs()
    {
        return IDs("UserRuneInfo", "UserRuneId");
    }

    string[] IDs(string list, string key)
    {
        List<string> ids = new List<string>();
        JsonData items = m_pobjData[list];
        int count = items == null ? 0 : items.Count;
        for (int i = 0; i < count; i++)
        {
            if (items[i][key] != null)
            {
                ids.Add(items[i][key].ToString());
            }
        }
        return ids.ToArray();
    }
}
