using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Requests to the game server that the stored passport names ("http://GS_IP:GS_PORT/" + path),
/// and plain URL fetches. Each answer reaches its callback in a frame of the main loop: the requests
/// run as coroutines on the client's own hidden object. After the game-server login each request
/// carries the session (AuthType, AuthSerial) in its query.
/// </summary>
public class HttpClient : MonoBehaviour
{
    public delegate void OnResponse(Response res);
    public delegate void OnRequestUrl(WWW www);

    static HttpClient s_instance;

    public static HttpClient Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("HttpClient");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<HttpClient>();
            }
            return s_instance;
        }
    }

    /// <summary>The game server's address from the stored passport, e.g. "http://127.0.0.1:8090/"; null without one.</summary>
    public static string ServerAddress
    {
        get
        {
            JsonData passport = UserPassportData.readPassPort();
            if (passport == null || passport["GS_IP"] == null || passport["GS_PORT"] == null)
            {
                return null;
            }
            return "http://" + passport["GS_IP"].ToString() + ":" + passport["GS_PORT"].ToString() + "/";
        }
    }

    /// <summary>Posts the form (or gets the path when there is none) to the game server; the
    /// callback (may be null) gets the parsed reply.</summary>
    public void Request(string path, WWWForm form, OnResponse callback)
    {
        StartCoroutine(DoRequest(path, form, callback));
    }

    /// <summary>Fetches a file of the game server, e.g. "/public/images/activity/a.png".</summary>
    public void Request(string path, OnRequestUrl callback)
    {
        string server = ServerAddress;
        RequestUrl((server ?? "http://127.0.0.1/") + path.TrimStart('/'), callback);
    }

    /// <summary>Fetches a plain URL.</summary>
    public void RequestUrl(string url, OnRequestUrl callback)
    {
        StartCoroutine(DoRequestUrl(url, callback));
    }

    IEnumerator DoRequest(string path, WWWForm form, OnResponse callback)
    {
        string server = ServerAddress;
        Response res;
        if (server == null)
        {
            yield return null;
            DebugLog.LogWarning("HttpClient: no game server is stored for " + path);
            res = new Response(null);
        }
        else
        {
            string url = server + path;
            if (Common.AuthSerial != 0)
            {
                url += (url.Contains("?") ? "&" : "?") + "AuthType=" + Common.AuthType + "&AuthSerial=" + Common.AuthSerial;
            }
            WWW www = new WWW(url, form);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                DebugLog.LogWarning("HttpClient: " + path + " failed: " + www.error);
                res = new Response(null);
            }
            else
            {
                res = new Response(www.text);
            }
        }
        if (callback != null)
        {
            callback(res);
        }
    }

    IEnumerator DoRequestUrl(string url, OnRequestUrl callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (callback != null)
        {
            callback(www);
        }
    }
}
