using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the client by string id, read from a text asset of "id=text" lines
/// ("\n" in a text stands for a line break).
/// </summary>
public class LanguageIDTable
{
    Dictionary<string, string> m_objTexts = new Dictionary<string, string>();

    public LanguageIDTable(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            DebugLog.LogError("No string table " + path);
            return;
        }
        foreach (string line in asset.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq > 0 && !line.StartsWith("#"))
            {
                m_objTexts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }

    public bool Contains(string id)
    {
        return id != null && m_objTexts.ContainsKey(id);
    }

    /// <summary>The text of the id; a missing id shows as itself.</summary>
    public string GetUIString(string id)
    {
        string text;
        if (id != null && m_objTexts.TryGetValue(id, out text))
        {
            return text;
        }
        DebugLog.LogWarning("No text for string id " + id);
        return id;
    }
}
