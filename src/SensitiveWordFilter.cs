using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the sensitive words in a text (whatever the case). The words are the lines of
/// Language/sensitive_words, read on first use.
/// </summary>
public class SensitiveWordFilter
{
    List<string> m_listWords;

    /// <summary>The sensitive words the text holds, joined by ","; empty when it holds none.</summary>
    public string GetSensitiveString(string text)
    {
        List<string> found = new List<string>();
        foreach (string word in Words())
        {
            if (!string.IsNullOrEmpty(text) && text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                found.Add(word);
            }
        }
        return string.Join(",", found.ToArray());
    }

    List<string> Words()
    {
        if (m_listWords == null)
        {
            m_listWords = new List<string>();
            TextAsset asset = Resources.Load("Language/sensitive_words") as TextAsset;
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    if (line.Trim().Length > 0)
                    {
                        m_listWords.Add(line.Trim());
                    }
                }
            }
        }
        return m_listWords;
    }
}
