using LitJson;

/// <summary>
/// One rune of the rune table (Data/runes): its property, its skill at each level and when it
/// triggers.
/// </summary>
public class RuneInfo
{
    /// <summary>The number of rune levels: a rune goes from level 0 to level 4, one skill a level.</summary>
    public const int m_cn32MaxLevel = 5;

    public string RuneId { get; private set; }
    public string RuneName { get; private set; }
    public int Star { get; private set; }

    /// <summary>The property id as text: 1 soil, 2 water, 3 wind, 4 fire.</summary>
    public string Property { get; private set; }

    /// <summary>The skill id at level 0.</summary>
    public string LockSkill1 { get; private set; }

    /// <summary>The skill id at level 1.</summary>
    public string LockSkill2 { get; private set; }

    /// <summary>The skill id at level 2.</summary>
    public string LockSkill3 { get; private set; }

    /// <summary>The skill id at level 3.</summary>
    public string LockSkill4 { get; private set; }

    /// <summary>The skill id at level 4.</summary>
    public string LockSkill5 { get; private set; }

    /// <summary>The total exp each level starts at, levels 0 to m_cn32MaxLevel - 1.</summary>
    public int[] ExpArray { get; private set; }

    /// <summary>When the rune's skill fires in battle, as shown to the player.</summary>
    public string Condition { get; private set; }

    /// <summary>The coins the rune sells for.</summary>
    public int Price { get; private set; }

    public RuneInfo(JsonData data)
    {
        RuneId = Common.JsonText(data, "RuneId");
        RuneName = Common.JsonText(data, "RuneName");
        Star = data["Star"] == null ? 0 : (int)data["Star"];
        Property = Common.JsonText(data, "Property");
        LockSkill1 = Common.JsonText(data, "LockSkill1");
        LockSkill2 = Common.JsonText(data, "LockSkill2");
        LockSkill3 = Common.JsonText(data, "LockSkill3");
        LockSkill4 = Common.JsonText(data, "LockSkill4");
        LockSkill5 = Common.JsonText(data, "LockSkill5");
        Condition = Common.JsonText(data, "Condition");
        Price = data["Price"] == null ? 0 : (int)data["Price"];
        JsonData list = data["ExpArray"];
        ExpArray = new int[list == null ? 0 : list.Count];
        for (int i = 0; i < ExpArray.Length; i++)
        {
            ExpArray[i] = (int)list[i];
        }
    }
}
