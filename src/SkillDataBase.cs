using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The skill table of cards and runes, read from the text asset Data/skills (a JSON array of skills).
/// </summary>
public class SkillDataBase : Singleton<SkillDataBase>
{
    Dictionary<string, SkillData> m_objSkills = new Dictionary<string, SkillData>();

    public SkillDataBase()
    {
        TextAsset asset = Resources.Load("Data/skills") as TextAsset;
        if (asset == null)
        {
            DebugLog.LogError("No skill table Data/skills");
            return;
        }
        JsonData data = JsonMapper.ToObject(asset.text);
        for (int i = 0; i < data.Count; i++)
        {
            m_objSkills[data[i]["SkillId"].ToString()] = new SkillData(data[i]);
        }
    }

    /// <summary>The skill of that id; null for an unknown id (the tips skip those, e.g. "0").</summary>
    public SkillData GetSkillData(string id)
    {
        SkillData skill;
        if (id != null && m_objSkills.TryGetValue(id, out skill))
        {
            return skill;
        }
        return null;
    }
}
