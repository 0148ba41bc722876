using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A reward pop-up in one of its layouts (the children named after them). Several open at once
/// show one after another: each waits until the ones before it are closed. A tap closes it and
/// calls back 1.
/// </summary>
public class Slider_MsgBox : MessageBox
{
    static List<Slider_MsgBox> s_objWaiting = new List<Slider_MsgBox>();

    public GameObject m_pobjContent;
    bool m_bAutoClick = false;

    void Awake()
    {
        s_objWaiting.RemoveAll(box => box == null);
        s_objWaiting.Add(this);
        gameObject.SetActive(s_objWaiting.Count == 1);
    }

    void OnEnable()
    {
        if (m_bAutoClick)
        {
            Invoke("OnClick", 2f);
        }
    }

    void OnDestroy()
    {
        s_objWaiting.Remove(this);
        s_objWaiting.RemoveAll(box => box == null);
        if (s_objWaiting.Count > 0)
        {
            s_objWaiting[0].gameObject.SetActive(true);
        }
    }

    /// <summary>Shows the layout of that name.</summary>
    public void Init(string layout)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.name == layout);
            if (child.name == layout)
            {
                m_pobjContent = child.gameObject;
            }
        }
    }

    /// <summary>Hands the value to the layout's setter of that name (SetTitle, SetCoins ...).</summary>
    public void Set(string key, object value)
    {
        m_pobjContent.SendMessage(key, value);
    }

    /// <summary>The box closes by itself 2 s after it shows.</summary>
    public void AutoOnClick()
    {
        m_bAutoClick = true;
        if (gameObject.activeSelf)
        {
            Invoke("OnClick", 2f);
        }
    }

    void OnClick()
    {
        CancelInvoke("OnClick");
        s_objWaiting.Remove(this);
        UISystem.Instance.DestroyMessageBox(gameObject);
        if (m_pfunCallback != null)
        {
            m_pfunCallback(1);
        }
    }
}
