using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The rune table, read from the text asset Data/runes (a JSON array of runes).
/// </summary>
public class RuneDataBase : Singleton<RuneDataBase>
{
    List<RuneInfo> m_listRunes = new List<RuneInfo>();
    Dictionary<string, RuneInfo> m_objRunes = new Dictionary<string, RuneInfo>();

    public RuneDataBase()
    {
        TextAsset asset = Resources.Load("Data/runes") as TextAsset;
        if (asset == null)
        {
            DebugLog.LogError("No rune table Data/runes");
            return;
        }
        JsonData data = JsonMapper.ToObject(asset.text);
        for (int i = 0; i < data.Count; i++)
        {
            RuneInfo info = new RuneInfo(data[i]);
            m_listRunes.Add(info);
            m_objRunes[info.RuneId] = info;
        }
    }

    /// <summary>The rune of that id; null for an unknown id.</summary>
    public RuneInfo GetRuneForID(string id)
    {
        RuneInfo info;
        if (id != null && m_objRunes.TryGetValue(id, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>The whole table (All is the only mask), in table order.</summary>
    public RuneInfo[] GetRunes(RuneMask mask)
    {
        return m_listRunes.ToArray();
    }
}
