using LitJson;

/// <summary>
/// One skill of the skill table (Data/skills), as the card and rune tips show it.
/// </summary>
public class SkillData
{
    public string Name { get; private set; }
    public string Desc { get; private set; }

    /// <summary>The kind of skill, as text: 1 attack, 2 defence, 3 support, 4 special.</summary>
    public string SkillCategory { get; private set; }

    public SkillData(JsonData data)
    {
        Name = Common.JsonText(data, "Name");
        Desc = Common.JsonText(data, "Desc");
        SkillCategory = Common.JsonText(data, "SkillCategory");
    }
}
