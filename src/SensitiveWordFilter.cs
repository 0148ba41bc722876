using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Masks sensitive words with '*' (one for each letter, whatever the case). The words are the lines
/// of Language/sensitive_words, read on first use.
/// </summary>
public class SensitiveWordFilter
{
    List<string> m_listWords;

    public string GetSensitiveString(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        foreach (string word in Words())
        {
            int at = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
            while (at >= 0)
            {
                text = text.Substring(0, at) + new string('*', word.Length) + text.Substring(at + word.Length);
                at = text.IndexOf(word, at + word.Length, StringComparison.OrdinalIgnoreCase);
            }
        }
        return text;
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
