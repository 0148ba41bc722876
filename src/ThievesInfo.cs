using System.Collections.Generic;
using LitJson;

/// <summary>
/// The thieves on the player, from user.php?do=GetThieves: {Thieves: [ThiefInfo...]}, newest first.
/// </summary>
public class ThievesInfo
{
    List<ThiefInfo> m_listThieves = new List<ThiefInfo>();

    public ThievesInfo(JsonData data)
    {
        JsonData thieves = data == null ? null : data["Thieves"];
        int count = thieves == null ? 0 : thieves.Count;
        for (int i = 0; i < count; i++)
        {
            m_listThieves.Add(new ThiefInfo(thieves[i]));
        }
    }

    public int Count
    {
        get
        {
            return m_listThieves.Count;
        }
    }

    /// <summary>The thief at that place; null outside the list.</summary>
    public ThiefInfo Get(int index)
    {
        if (index < 0 || index >= m_listThieves.Count)
        {
            return null;
        }
        return m_listThieves[index];
    }
}
