using LitJson;

/// <summary>
/// One card the player owns, as the server sends it: {UserCardId, CardId, Level, Exp, Evolution,
/// WashTime, SkillNew}. Reads go to the JSON each time; the evolution fields are written back
/// when an evolution is applied locally (UserData.UpdateCardEvolve).
/// </summary>
public class UserCardInfo
{
    public JsonData m_pobjData;

    public UserCardInfo(JsonData data)
    {
        m_pobjData = data;
    }

    /// <summary>The id of this copy; ids grow in the order the cards were got.</summary>
    public string UserCardId
    {
        get
        {
            return Text("UserCardId");
        }
    }

    /// <summary>The id of the card in the card table.</summary>
    public string CardId
    {
        get
        {
            return Text("CardId");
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

    /// <summary>Evolutions done, 0 to 5.</summary>
    public int Evolution
    {
        get
        {
            return Number("Evolution");
        }
        set
        {
            m_pobjData["Evolution"] = value;
        }
    }

    /// <summary>Times the evolved skill was washed (re-rolled).</summary>
    public int WashTime
    {
        get
        {
            return Number("WashTime");
        }
        set
        {
            m_pobjData["WashTime"] = value;
        }
    }

    /// <summary>The skill id that evolution gave; 0 for none.</summary>
    public int SkillNew
    {
        get
        {
            return Number("SkillNew");
        }
        set
        {
            m_pobjData["SkillNew"] = value;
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
