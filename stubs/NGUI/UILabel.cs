// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UILabel: a widget showing text; it measures the text with an estimated glyph width.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    /// <summary>
    /// The wrap width in pixels; 0 means no wrapping.
    /// </summary>
    public int lineWidth;

    /// <summary>
    /// A field of the project's modified NGUI copy; nothing here reads it.
    /// </summary>
    public bool ifUserAbLine;

    string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value == null ? string.Empty : value; }
    }

    /// <summary>
    /// The text's size in font units (the transform's scale is the font size): x is the widest
    /// line, y the number of lines after wrapping at lineWidth. A narrow glyph (code below 0x2E80)
    /// counts half a unit, a wide (CJK) glyph one unit; colour codes such as [ff0000] and [-]
    /// take no room.
    /// </summary>
    public override Vector2 relativeSize
    {
        get
        {
            string plain = Regex.Replace(mText, @"\[[0-9a-fA-F]{6}\]|\[-\]", string.Empty);
            if (plain.Length == 0)
            {
                return Vector2.zero;
            }
            float scale = transform.localScale.x;
            float maxWidth = (lineWidth > 0 && scale > 0f) ? lineWidth / scale : float.MaxValue;
            List<float> lines = new List<float>();
            float width = 0f;
            foreach (char c in plain)
            {
                if (c == '\n')
                {
                    lines.Add(width);
                    width = 0f;
                    continue;
                }
                float glyph = c < 0x2E80 ? 0.5f : 1f;
                if (width > 0f && width + glyph > maxWidth)
                {
                    lines.Add(width);
                    width = 0f;
                }
                width += glyph;
            }
            lines.Add(width);
            float widest = 0f;
            foreach (float w in lines)
            {
                widest = Mathf.Max(widest, w);
            }
            return new Vector2(widest, lines.Count);
        }
    }
}
