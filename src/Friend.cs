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
            return Common.JsonText(m_pobjData, "Uid");
        }
    }

    public string Name
    {
        get
        {
            return Common.JsonText(m_pobjData, "NickName");
        }
    }

    public string Avatar
    {
        get
        {
            return Common.JsonText(m_pobjData, "Avatar");
        }
    }

    /// <summary>"0" male, "1" female (the second argument of Common.GetCardHeadPath).</summary>
    public string Sex
    {
        get
        {
            return Common.JsonText(m_pobjData, "Sex");
        }
    }

    public string Level
    {
        get
        {
            return Common.JsonText(m_pobjData, "Level");
        }
    }

    /// <summary>The arena rank; 0 for none.</summary>
    public int Rank
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "Rank");
        }
    }

    /// <summary>Wins in percent of the fights, rounded down ("0" with no fights).</summary>
    public string WinRate
    {
        get
        {
            int win = Common.JsonNumber(m_pobjData, "Win");
            int fights = win + Common.JsonNumber(m_pobjData, "Lose");
            return fights == 0 ? "0" : (win * 100 / fights).ToString();
        }
    }

    public bool EnergySurplus
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "FEnergySurplus") != 0;
        }
    }

    public bool EnergySend
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "FEnergySend") != 0;
        }
    }
}
