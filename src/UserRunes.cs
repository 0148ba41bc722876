using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// The player's runes, from the "Runes" list of rune.php?do=GetUserRunes, looked up by their ids.
/// </summary>
public class UserRunes
{
    Dictionary<string, UserRuneInfo> m_objRunes = new Dictionary<string, UserRuneInfo>();

    /// <summary>runes: a JSON array of owned runes (null or missing reads as none).</summary>
    public UserRunes(JsonData runes)
    {
        int count = runes == null ? 0 : runes.Count;
        for (int i = 0; i < count; i++)
        {
            UserRuneInfo info = new UserRuneInfo(runes[i]);
            m_objRunes[info.UserRuneId] = info;
        }
    }

    /// <summary>The owned rune of that id; null when the player has none.</summary>
    public UserRuneInfo GetUserRuneInfo(string userRuneId)
    {
        UserRuneInfo info;
        if (userRuneId != null && m_objRunes.TryGetValue(userRuneId, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>The ids of all owned runes, the oldest first (the strengthen room's picker lists them).</summary>
    public string[] GetUserRuneIDs()
    {
        return m_objRunes.Keys.OrderBy(UserCards.IdNumber).ToArray();
    }

    /// <summary>
    /// The order a rune list would come in. The screens set it beside the card order, but no screen
    /// of the files lists the runes by it, so it changes nothing.
    /// </summary>
    public void SetRunesSortType(RuneSortType type)
    {
    }
}
