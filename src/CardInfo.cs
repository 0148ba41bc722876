using LitJson;

/// <summary>
/// One card of the card table (Data/cards): its name, race, cost and the stats of each level.
/// </summary>
public class CardInfo
{
    /// <summary>The level cap of a card that has not evolved; a card can evolve from this level on.</summary>
    public const int m_cn32EvolveLevel = 10;

    /// <summary>The level cap of a fully evolved card: each of the five evolutions raises the cap by one.</summary>
    public const int m_cn32MaxLevel = 15;

    /// <summary>The level that unlocks LockSkill1.</summary>
    public const int m_cn32SkillLevel1 = 5;

    /// <summary>The level that unlocks LockSkill2.</summary>
    public const int m_cn32SkillLevel2 = 10;

    public string CardId { get; private set; }
    public string CardName { get; private set; }
    public int Star { get; private set; }
    public int Cost { get; private set; }

    /// <summary>The race id as text: 1 kingdom, 2 forest, 3 savage, 4 hell; 99 special, 96 food, 95 gold.</summary>
    public string Race { get; private set; }

    /// <summary>Rounds the card waits before it enters the field.</summary>
    public string Wait { get; private set; }

    /// <summary>Copies allowed in one deck; "0" is no limit.</summary>
    public string MaxInDeck { get; private set; }

    /// <summary>The skill ids the card has from the start, joined by "_".</summary>
    public string Skill { get; private set; }

    /// <summary>The skill id unlocked at m_cn32SkillLevel1.</summary>
    public string LockSkill1 { get; private set; }

    /// <summary>The skill id unlocked at m_cn32SkillLevel2.</summary>
    public string LockSkill2 { get; private set; }

    /// <summary>The total exp each level starts at, levels 0 to m_cn32MaxLevel.</summary>
    public int[] ExpArray { get; private set; }

    /// <summary>The attack at each level, 0 to m_cn32MaxLevel.</summary>
    public int[] AttackArray { get; private set; }

    /// <summary>The HP at each level, 0 to m_cn32MaxLevel.</summary>
    public int[] HpArray { get; private set; }

    /// <summary>1 when the card can evolve.</summary>
    public int CanEvo { get; private set; }

    /// <summary>What evolving takes: "&lt;material card id&gt;_&lt;copies&gt;"; empty when the card cannot evolve.</summary>
    public string KeyCard { get; private set; }

    /// <summary>The coins the card sells for.</summary>
    public int Price { get; private set; }

    public CardInfo(JsonData data)
    {
        CardId = Common.JsonText(data, "CardId");
        CardName = Common.JsonText(data, "CardName");
        Star = Number(data, "Star");
        Cost = Number(data, "Cost");
        Race = Common.JsonText(data, "Race");
        Wait = Common.JsonText(data, "Wait");
        MaxInDeck = Common.JsonText(data, "MaxInDeck");
        Skill = Common.JsonText(data, "Skill");
        LockSkill1 = Common.JsonText(data, "LockSkill1");
        LockSkill2 = Common.JsonText(data, "LockSkill2");
        ExpArray = Numbers(data, "ExpArray");
        AttackArray = Numbers(data, "AttackArray");
        HpArray = Numbers(data, "HpArray");
        CanEvo = Number(data, "CanEvo");
        KeyCard = Common.JsonText(data, "KeyCard");
        Price = Number(data, "Price");
    }

    static int Number(JsonData data, string key)
    {
        return data[key] == null ? 0 : (int)data[key];
    }

    static int[] Numbers(JsonData data, string key)
    {
        JsonData list = data[key];
        int[] values = new int[list == null ? 0 : list.Count];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = (int)list[i];
        }
        return values;
    }
}
