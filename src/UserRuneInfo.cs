using LitJson;

/// <summary>
/// One rune the player owns, as the server sends it: {UserRuneId, RuneId, Level, Exp}.
/// </summary>
public class UserRuneInfo
{
    public JsonData m_pobjData;

    public UserRuneInfo(JsonData data)
    {
        m_pobjData = data;
    }

    /// <summary>The id of this copy; ids grow in the order the runes were got.</summary>
    public string UserRuneId
    {
        get
        {
            return Common.JsonText(m_pobjData, "UserRuneId");
        }
    }

    /// <summary>The id of the rune in the rune table.</summary>
    public string RuneId
    {
        get
        {
            return Common.JsonText(m_pobjData, "RuneId");
        }
    }

    public int Level
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "Level");
        }
    }

    public int Exp
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "Exp");
        }
    }
}
