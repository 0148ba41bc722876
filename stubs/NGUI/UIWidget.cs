// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UIWidget: the base of everything drawn (labels, sprites, textures).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public Texture mainTexture;

    /// <summary>
    /// The widget's size in its own local units. A sprite or texture is a unit quad scaled by
    /// the transform, so this is one by one; a label measures its text.
    /// </summary>
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }

    /// <summary>
    /// Sizes the widget to its art's native pixel size. With no art to measure, most widgets
    /// keep their size.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}
