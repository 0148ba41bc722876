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
            return Common.JsonNumber(m_pobjData, "FleeTime");
        }
    }

    /// <summary>Killed: no HP left.</summary>
    public bool isDead
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "HPCurrent") <= 0;
        }
    }
}
