// Stand-in of the in-game browser plug-in (WebViewObject, unity-webview style): the browser is a
// host program, not here. It records the page it was asked to load, its margins and whether it is
// shown, and prints each of them.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string Url;
    public int Left, Top, Right, Bottom;
    public bool Visible;

    /// <summary>name: the object the page's bridge calls back; scheme: the bridge's URL scheme.</summary>
    public void Init(string name, string scheme, string className)
    {
        Debug.Log("[WebView] init " + name + " scheme " + scheme + " for " + className);
    }

    public void LoadURL(string url)
    {
        Url = url;
        Debug.Log("[WebView] load " + url);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
        Debug.Log("[WebView] margins " + left + " " + top + " " + right + " " + bottom);
    }

    public void SetVisibility(bool visible)
    {
        Visible = visible;
        Debug.Log("[WebView] " + (visible ? "shown" : "hidden"));
    }

    /// <summary>Closes the page and removes the object.</summary>
    public void Destroy()
    {
        Debug.Log("[WebView] closed " + Url);
        Object.Destroy(gameObject);
    }
}
