// NGUI replacement for the game's scripts: written from their calls, no rendering.
// NGUITools: the helper the game calls to make a widget tappable.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Gives the object a BoxCollider covering its widget, unless it has a collider already;
    /// returns the object's box collider.
    /// </summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        if (go.collider != null)
        {
            return go.collider as BoxCollider;
        }
        BoxCollider box = go.AddComponent<BoxCollider>();
        UIWidget widget = go.GetComponent<UIWidget>();
        Vector2 size = widget != null ? widget.relativeSize : Vector2.one;
        box.center = Vector3.zero;
        box.size = new Vector3(size.x, size.y, 0f);
        return box;
    }
}
