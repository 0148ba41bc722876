using LitJson;
using UnityEngine;

/// <summary>
/// The legion settings table, read from the text asset Data/legion_setting: the top legion level,
/// the cash a new legion costs and, by emblem level, what the next emblem level costs (Emblem
/// {"1": {Cash, Member, Contribute, Honor}, ...}; the top emblem level is one above its last key).
/// </summary>
public class LegionSetting : Singleton<LegionSetting>
{
    public JsonData m_objData;

    public LegionSetting()
    {
        TextAsset asset = Resources.Load("Data/legion_setting") as TextAsset;
        m_objData = JsonMapper.ToObject(asset.text);
    }

    public int legion_max_level()
    {
        return int.Parse(m_objData["legion_max_level"].ToString());
    }

    /// <summary>The cash a new legion costs.</summary>
    public int Gem_Limit()
    {
        return int.Parse(m_objData["Gem_Limit"].ToString());
    }
}
