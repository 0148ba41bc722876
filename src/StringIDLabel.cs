using UnityEngine;

/// <summary>
/// A label that shows the text of a string id, with $0, $1 ... filled by Format.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class StringIDLabel : MonoBehaviour
{
    [SerializeField]
    string m_strStringID = "";

    public string stringID
    {
        get { return m_strStringID; }
        set
        {
            m_strStringID = value;
            text = LanguageSystem.Instance.IDTable.GetUIString(value);
        }
    }

    public string text
    {
        get { return GetComponent<UILabel>().text; }
        set { GetComponent<UILabel>().text = value; }
    }

    /// <summary>The font size, which NGUI keeps as the label's scale.</summary>
    public Vector2 FontSize
    {
        get { return transform.localScale; }
        set { transform.localScale = new Vector3(value.x, value.y, 1); }
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(m_strStringID) && text.Length == 0)
        {
            stringID = m_strStringID;
        }
    }

    public void Format(params string[] paramList)
    {
        text = Common.FillString(LanguageSystem.Instance.IDTable.GetUIString(m_strStringID), paramList);
    }
}
