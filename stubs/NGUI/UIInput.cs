// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UIInput: a text field shown through its label, with a placeholder (defaultText) and a length limit.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int maxChars;

    string mText = string.Empty;
    string mDefaultText;

    /// <summary>
    /// The typed text, cut to maxChars when that is above 0. The label shows it, or the
    /// placeholder while the text is empty.
    /// </summary>
    public string text
    {
        get { return mText; }
        set
        {
            string t = value == null ? string.Empty : value;
            if (maxChars > 0 && t.Length > maxChars)
            {
                t = t.Substring(0, maxChars);
            }
            mText = t;
            UpdateLabel();
        }
    }

    /// <summary>
    /// The placeholder shown while the text is empty; by default the label's own first text.
    /// </summary>
    public string defaultText
    {
        get { return mDefaultText == null ? string.Empty : mDefaultText; }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    /// <summary>
    /// Whether the field has the focus: never, as no touch input gives it here.
    /// </summary>
    public bool selected
    {
        get { return false; }
    }

    protected virtual void Awake()
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }
        if (mDefaultText == null && label != null)
        {
            mDefaultText = label.text;
        }
        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        label.text = mText.Length == 0 ? defaultText : mText;
    }
}
