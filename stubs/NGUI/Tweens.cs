// NGUI replacement for the game's scripts: written from their calls, no rendering.
// The tweens: TweenPosition (localPosition), TweenScale (localScale), TweenColor (the widget's colour).
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }

    /// <summary>
    /// Moves the object's localPosition from where it is to pos over duration seconds, reusing
    /// the object's TweenPosition or adding one. A duration of 0 or less moves it at once.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenPosition>();
        }
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.duration = duration;
        tween.ResetToStart();
        if (duration <= 0f)
        {
            go.transform.localPosition = pos;
            tween.enabled = false;
        }
        else
        {
            tween.enabled = true;
        }
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float t)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, t);
        }
    }
}
