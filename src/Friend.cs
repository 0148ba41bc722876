using LitJson;

/// <summary>
/// One friend of the friend list: {Uid, NickName, Avatar, Sex, Level, Win, Lose, Rank,
/// FEnergySurplus (energy from this friend can be claimed, 1/0), FEnergySend (energy can be sent
/// to this friend, 1/0)}.
/// </summary>
public class Friend
{
    public JsonData m_pobjData;

    public Friend(JsonData data)
    {
        m_pobjData = data;
    }

    public string Uid
    {
        get
        {
            return Text("Uid");
        }
    }

    public string Name
    {
        get
        {
            return Text("NickName");
        }
    }

    public string Avatar
    {
        get
        {
            return Text("Avatar");
        }
    }

    /// <summary>"0" male, "1" female (the second argument of Common.GetCardHeadPath).</summary>
    public string Sex
    {
        get
        {
            return Text("Sex");
        }
    }

    public string Level
    {
        get
        {
            return Text("Level");
        }
    }

    /// <summary>The arena rank; 0 for none.</summary>
    public int Rank
    {
        get
        {
            return Number("Rank");
        }
    }

    /// <summary>Wins in percent of the fights, rounded down ("0" with no fights).</summary>
    public string WinRate
    {
        get
        {
            int win = Number("Win");
            int fights = win + Number("Lose");
            return fights == 0 ? "0" : (win * 100 / fights).ToString();
        }
    }

    public bool EnergySurplus
    {
        get
        {
            return Number("FEnergySurplus") != 0;
        }
    }

    public bool EnergySend
    {
        get
        {
            return Number("FEnergySend") != 0;
        }
    }

    string Text(string key)
    {
        return m_pobjData[key] == null ? string.Empty : m_pobjData[key].ToString();
    }

    /// <summary>A missing or empty key reads as 0.</summary>
    int Number(string key)
    {
        int value;
        return m_pobjData[key] != null && int.TryParse(m_pobjData[key].ToString(), out value) ? value : 0;
    }
}
