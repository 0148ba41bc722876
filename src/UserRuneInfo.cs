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
            return Text("UserRuneId");
        }
    }

    /// <summary>The id of the rune in the rune table.</summary>
    public string RuneId
    {
        get
        {
            return Text("RuneId");
        }
    }

    public int Level
    {
        get
        {
            return Number("Level");
        }
    }

    public int Exp
    {
        get
        {
            return Number("Exp");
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
