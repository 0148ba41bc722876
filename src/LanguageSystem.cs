/// <summary>
/// The language of the client: its string table and its word filter.
/// </summary>
public class LanguageSystem : Singleton<LanguageSystem>
{
    LanguageIDTable m_objIDTable;

    public SensitiveWordFilter Sensitive = new SensitiveWordFilter();

    /// <summary>The client's language (GameClient.m_strLanguage).</summary>
    public string CurrentLanguage
    {
        get { return GameClient.Instance.m_strLanguage; }
    }

    public LanguageIDTable IDTable
    {
        get
        {
            if (m_objIDTable == null)
            {
                m_objIDTable = new LanguageIDTable("Language/strings_" + CurrentLanguage);
            }
            return m_objIDTable;
        }
    }

    /// <summary>Replaces each entry that is a string id by its text, in place.</summary>
    public void ReSetTest(string[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            if (IDTable.Contains(texts[i]))
            {
                texts[i] = IDTable.GetUIString(texts[i]);
            }
        }
    }
}
