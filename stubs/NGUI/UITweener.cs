// NGUI replacement for the game's scripts: written from their calls, no rendering.
// IgnoreTimeScale and UITweener: the base of the tweens, which run while enabled and stop at the end.
using UnityEngine;

/// <summary>
/// The base of components animated in real time. There is no pause here, so real time is the
/// frame's Time.deltaTime.
/// </summary>
public class IgnoreTimeScale : MonoBehaviour
{
    protected float realTimeDelta
    {
        get { return Time.deltaTime; }
    }
}

public abstract class UITweener : IgnoreTimeScale
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    /// <summary>
    /// When a Once tween ends, callWhenFinished is sent (with the tween) to eventReceiver.
    /// </summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mFactor;
    bool mForward = true;

    /// <summary>
    /// How far the tween is, from 0 (from) to 1 (to), before easing.
    /// </summary>
    public float factor
    {
        get { return mFactor; }
    }

    /// <summary>
    /// Runs the tween toward its end (forward) or back toward its start. A tween already at
    /// that end runs again from the other end.
    /// </summary>
    public void Play(bool forward)
    {
        mForward = forward;
        RestartIfAtEnd();
        enabled = true;
    }

    /// <summary>
    /// Puts the tween back at its start, to run forward.
    /// </summary>
    protected void ResetToStart()
    {
        mFactor = 0f;
        mForward = true;
    }

    protected virtual void OnEnable()
    {
        RestartIfAtEnd();
    }

    protected virtual void Update()
    {
        float step = duration > 0f ? realTimeDelta / duration : 1f;
        mFactor += mForward ? step : -step;
        bool finished = false;
        if (style == Style.Loop)
        {
            mFactor = mForward ? mFactor - Mathf.FloorToInt(mFactor) : mFactor + Mathf.CeilToInt(-mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = Mathf.Clamp01(2f - mFactor);
                mForward = false;
            }
            else if (mFactor < 0f)
            {
                mFactor = Mathf.Clamp01(-mFactor);
                mForward = true;
            }
        }
        else if ((mForward && mFactor >= 1f) || (!mForward && mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            finished = true;
        }
        Sample(mFactor);
        if (finished)
        {
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Applies the eased value of the given factor.
    /// </summary>
    public void Sample(float at)
    {
        float t = Mathf.Clamp01(at);
        if (method == Method.EaseIn)
        {
            t = t * t;
        }
        else if (method == Method.EaseOut)
        {
            t = 1f - (1f - t) * (1f - t);
        }
        else if (method == Method.EaseInOut)
        {
            t = t * t * (3f - 2f * t);
        }
        OnUpdate(t);
    }

    /// <summary>
    /// Sets the animated property at eased value t (0 is from, 1 is to).
    /// </summary>
    protected abstract void OnUpdate(float t);

    void RestartIfAtEnd()
    {
        if (style != Style.Once)
        {
            return;
        }
        if (mForward && mFactor >= 1f)
        {
            mFactor = 0f;
        }
        else if (!mForward && mFactor <= 0f)
        {
            mFactor = 1f;
        }
    }
}
