using LitJson;

/// <summary>
/// One thief (raid event) on the player: {UserThievesId, ThievesId, HPCount, HPCurrent, FleeTime
/// (seconds until it flees; below 0 it has fled)}.
/// </summary>
public class ThiefInfo
{
    public JsonData m_pobjData;

    public ThiefInfo(JsonData data)
    {
        m_pobjData = data;
    }

    public int FleeTime
    {
        get
        {
            return Number("FleeTime");
        }
    }

    /// <summary>Killed: no HP left.</summary>
    public bool isDead
    {
        get
        {
            return Number("HPCurrent") <= 0;
        }
    }

    /// <summary>A missing or empty key reads as 0.</summary>
    int Number(string key)
    {
        int value;
        return m_pobjData[key] != null && int.TryParse(m_pobjData[key].ToString(), out value) ? value : 0;
    }
}
