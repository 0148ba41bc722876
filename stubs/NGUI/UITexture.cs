// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UITexture: a widget showing one whole texture (mainTexture).
using UnityEngine;

public class UITexture : UIWidget
{
    /// <summary>
    /// Scales the widget to the texture's pixel size, when the texture has one.
    /// </summary>
    public override void MakePixelPerfect()
    {
        if (mainTexture == null || mainTexture.width <= 0 || mainTexture.height <= 0)
        {
            return;
        }
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(mainTexture.width, mainTexture.height, scale.z);
    }
}
