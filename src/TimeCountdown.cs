using UnityEngine;

/// <summary>
/// A countdown on the UILabel of its object: setTime starts it at that many seconds, and the
/// label shows what is left as h:mm:ss (0:00:00 once it has run out).
/// </summary>
public class TimeCountdown : MonoBehaviour
{
    float m_fEndTime;

    /// <summary>The whole seconds left, rounded up; 0 once the time has run out.</summary>
    public int NowTime
    {
        get { return Mathf.Max(0, Mathf.CeilToInt(m_fEndTime - Time.time)); }
    }

    public void setTime(int seconds)
    {
        m_fEndTime = Time.time + seconds;
        Show();
    }

    void Update()
    {
        Show();
    }

    void Show()
    {
        int left = NowTime;
        GetComponent<UILabel>().text = (left / 3600) + ":" + (left / 60 % 60).ToString("00") + ":" + (left % 60).ToString("00");
    }
}
