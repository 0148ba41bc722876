// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UISprite: a widget showing one named sprite of an atlas; UIAtlas: the atlas (known by name).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    float mFillAmount = 1f;

    /// <summary>
    /// How much of the sprite is shown, from 0 to 1.
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
