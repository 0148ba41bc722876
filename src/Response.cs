using System;
using LitJson;

/// <summary>
/// A game server's reply, read from its text:
/// {"Status":1,"Data":...,"Time":&lt;unix seconds&gt;} or {"Status":0,"ErrorType":"...","Message":"...","Time":...},
/// with other top-level keys (CurrentStatus) beside them. No text, or text that is not such a
/// reply, is a network error.
/// </summary>
public class Response
{
    JsonData m_objReply;
    JsonData m_objData = new JsonData();
    bool m_bNetError = true;
    int m_n32Status;
    long m_n64Time;

    /// <summary>Reads the reply text; null or unreadable text is a network error.</summary>
    public Response(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        try
        {
            m_objReply = JsonMapper.ToObject(text);
        }
        catch (Exception)
        {
            m_objReply = null;
        }
        if (m_objReply == null || !m_objReply.Contains("Status"))
        {
            DebugLog.LogWarning("Response: not a server reply: " + text);
            m_objReply = null;
            return;
        }
        m_bNetError = false;
        m_n32Status = (int)m_objReply["Status"];
        if (m_objReply["Data"] != null)
        {
            m_objData = m_objReply["Data"];
        }
        if (m_objReply.Contains("Time"))
        {
            m_n64Time = Convert.ToInt64(m_objReply["Time"].ToString());
            Common.Epoch = (int)m_n64Time;
        }
    }

    /// <summary>The request did not reach the server or got no readable reply.</summary>
    public bool NetError
    {
        get { return m_bNetError; }
    }

    public int Status
    {
        get { return m_n32Status; }
    }

    public bool Success
    {
        get { return !m_bNetError && m_n32Status == 1; }
    }

    /// <summary>The reply's Data (an empty node when it has none).</summary>
    public JsonData Data
    {
        get { return m_objData; }
    }

    public string ErrorType
    {
        get { return Text("ErrorType"); }
    }

    public string CurrentStatus
    {
        get { return Text("CurrentStatus"); }
    }

    /// <summary>The server's time of the reply, in local time.</summary>
    public DateTime ServerTime
    {
        get { return DateTimeOffset.FromUnixTimeSeconds(m_n64Time).LocalDateTime; }
    }

    /// <summary>The whole reply as JSON ("null" for a network error).</summary>
    public string ToJson()
    {
        return m_objReply != null ? m_objReply.ToJson() : "null";
    }

    string Text(string key)
    {
        return m_objReply != null && m_objReply[key] != null ? m_objReply[key].ToString() : string.Empty;
    }
}
