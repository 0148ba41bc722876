using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// The player's runes, from the "Runes" list of rune.php?do=GetUserRunes, looked up by their ids.
/// </summary>
public class UserRunes
{
    Dictionary<string, UserRuneInfo> m_objRunes = new Dictionary<string, UserRuneInfo>();
    RuneSortType m_eSortType = RuneSortType.OrderByGetTime;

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

    /// <summary>The ids of all owned runes in the order SetRunesSortType set: the highest star or
    /// level first, else (and among equals) the oldest first.</summary>
    public string[] GetUserRuneIDs()
    {
        IEnumerable<UserRuneInfo> sorted = m_objRunes.Values.OrderBy(r => UserCards.IdNumber(r.UserRuneId));
        switch (m_eSortType)
        {
            case RuneSortType.OrderByStar:
                sorted = sorted.OrderByDescending(r => Singleton<RuneDataBase>.Instance.GetRuneForID(r.RuneId) == null ? 0 : Singleton<RuneDataBase>.Instance.GetRuneForID(r.RuneId).Star);
                break;
            case RuneSortType.OrderByLevel:
                sorted = sorted.OrderByDescending(r => r.Level);
                break;
        }
        return sorted.Select(r => r.UserRuneId).ToArray();
    }

    public void SetRunesSortType(RuneSortType type)
    {
        m_eSortType = type;
    }
}
