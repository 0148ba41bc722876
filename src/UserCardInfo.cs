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
            return Common.JsonText(m_pobjData, "UserCardId");
        }
    }

    /// <summary>The id of the card in the card table.</summary>
    public string CardId
    {
        get
        {
            return Common.JsonText(m_pobjData, "CardId");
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

    /// <summary>Evolutions done, 0 to 5.</summary>
    public int Evolution
    {
        get
        {
            return Common.JsonNumber(m_pobjData, "Evolution");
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
            return Common.JsonNumber(m_pobjData, "WashTime");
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
            return Common.JsonNumber(m_pobjData, "SkillNew");
        }
        set
        {
            m_pobjData["SkillNew"] = value;
        }
    }
}
