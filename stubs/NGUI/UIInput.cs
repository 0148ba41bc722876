// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UIInput: a text field shown through its label, with a placeholder (defaultText) and a length limit.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int maxChars;

    static UIInput mSelected;

    string mText = string.Empty;
    string mDefaultText;

    /// <summary>
    /// The typed text, cut to maxChars when that is above 0. The label shows it, or the
    /// placeholder while the text is empty and the field is not selected.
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
    /// Whether the field has the focus; one field at most has it.
    /// </summary>
    public bool selected
    {
        get { return mSelected == this; }
        set
        {
            if (value)
            {
                mSelected = this;
            }
            else if (mSelected == this)
            {
                mSelected = null;
            }
            UpdateLabel();
        }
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

    protected virtual void OnDisable()
    {
        if (mSelected == this)
        {
            mSelected = null;
        }
    }

    /// <summary>
    /// The focus message a tap sends.
    /// </summary>
    void OnSelect(bool isSelected)
    {
        selected = isSelected;
    }

    void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        if (mText.Length == 0 && !selected)
        {
            label.text = defaultText;
        }
        else
        {
            label.text = mText;
        }
    }
}
