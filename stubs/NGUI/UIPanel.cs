// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UIPanel (the clip region), UIDraggablePanel (the scroll view) and UICenterOnChild (snaps a child to the centre).
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// The visible region in the panel's local space: centre (x, y), width z and height w.
    /// A zero width and height means the panel does not clip.
    /// </summary>
    public Vector4 clipRange;

    public bool clips
    {
        get { return clipRange.z > 0f || clipRange.w > 0f; }
    }
}

/// <summary>
/// A scroll view: scrolling moves this object and moves its UIPanel's clip region back by as
/// much, so the visible region stays in place while the content slides.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
    Vector3 mStartPosition;
    bool mStartKnown;

    protected virtual void Awake()
    {
        mStartPosition = transform.localPosition;
        mStartKnown = true;
    }

    /// <summary>
    /// Scrolls back to the position the panel started at.
    /// </summary>
    public void ResetPosition()
    {
        RememberStart();
        MoveRelative(mStartPosition - transform.localPosition);
    }

    /// <summary>
    /// Scrolls by the offset.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        RememberStart();
        transform.localPosition = transform.localPosition + relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null && panel.clips)
        {
            Vector4 clip = panel.clipRange;
            clip.x -= relative.x;
            clip.y -= relative.y;
            panel.clipRange = clip;
        }
    }

    /// <summary>
    /// The centre of the visible region in the panel's local space: the clip centre, or, with
    /// no clipping, the panel's start position seen from where it is now.
    /// </summary>
    public Vector3 viewCentre
    {
        get
        {
            RememberStart();
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null && panel.clips)
            {
                return new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
            }
            return mStartPosition - transform.localPosition;
        }
    }

    void RememberStart()
    {
        if (!mStartKnown)
        {
            mStartPosition = transform.localPosition;
            mStartKnown = true;
        }
    }
}

/// <summary>
/// Keeps the active child nearest the view's centre centred: whenever the nearest child changes
/// or sits off centre (after a scroll or a re-layout), it scrolls the UIDraggablePanel above
/// (or, with none, moves this object) so that child is centred, then calls onFinished.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public Action onFinished;

    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    protected virtual void LateUpdate()
    {
        Vector3 offset;
        Transform nearest = FindNearest(out offset);
        if (nearest == null || nearest.gameObject == mCenteredObject && offset.magnitude <= 0.5f)
        {
            return;
        }
        UIDraggablePanel scroll = FindScroll();
        if (scroll != null)
        {
            scroll.MoveRelative(offset);
        }
        else
        {
            transform.localPosition = transform.localPosition + offset;
        }
        mCenteredObject = nearest.gameObject;
        if (onFinished != null)
        {
            onFinished();
        }
    }

    /// <summary>
    /// Finds the active child nearest the view's centre (in x and y); offset is the move that
    /// brings it there.
    /// </summary>
    Transform FindNearest(out Vector3 offset)
    {
        offset = Vector3.zero;
        UIDraggablePanel scroll = FindScroll();
        Transform space = scroll != null ? scroll.transform : transform.parent;
        Vector3 centre = scroll != null ? scroll.viewCentre : Vector3.zero;
        Transform nearest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 d = centre - PositionIn(child, space);
            d.z = 0f;
            if (d.magnitude < best)
            {
                best = d.magnitude;
                nearest = child;
                offset = d;
            }
        }
        return nearest;
    }

    UIDraggablePanel FindScroll()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            UIDraggablePanel scroll = t.GetComponent<UIDraggablePanel>();
            if (scroll != null)
            {
                return scroll;
            }
        }
        return null;
    }

    /// <summary>
    /// The child's position in the local space of an ancestor (null: the root's parent space).
    /// </summary>
    static Vector3 PositionIn(Transform child, Transform space)
    {
        Vector3 p = child.localPosition;
        for (Transform t = child.parent; t != null && t != space; t = t.parent)
        {
            Vector3 s = t.localScale;
            p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
        }
        return p;
    }
}
