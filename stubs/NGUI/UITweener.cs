// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UITweener: the base of the tweens, which run while enabled and stop at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
    }

    public Method method = Method.Linear;
    public float duration = 1f;
    /// <summary>
    /// When the tween ends, callWhenFinished is sent (with the tween) to eventReceiver.
    /// </summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mFactor;
    bool mForward = true;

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

    /// <summary>
    /// Moves the tween on by the frame's time (there is no pause here, so real time is game
    /// time) and applies its eased value.
    /// </summary>
    protected virtual void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += mForward ? step : -step;
        bool finished = mForward ? mFactor >= 1f : mFactor <= 0f;
        if (finished)
        {
            mFactor = Mathf.Clamp01(mFactor);
        }
        float t = Mathf.Clamp01(mFactor);
        OnUpdate(method == Method.EaseIn ? t * t : t);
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
    /// Sets the animated property at eased value t (0 is from, 1 is to).
    /// </summary>
    protected abstract void OnUpdate(float t);

    void RestartIfAtEnd()
    {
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
