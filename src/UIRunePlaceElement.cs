/*
 * One rune slot, showing either a lock sprite or a rune icon and holding the equipped rune's ID
 * and the slot's index. setLock and setRuneID keep the lock flag, the equipped flag, the ID and
 * the visible child in step. Clicking an equipped slot opens a details window whose button 0 sends
 * OnGUIUnEquipRune to the slot's ancestors.
 */
using UnityEngine;
using System;
using Connect;

public class UIRunePlaceElement : MonoBehaviour
{
    private int m_n32Pos = -1;
    private String m_n32ID;
    private bool m_bEquipRune = false;
    private bool m_bIsLock = true;
    private UISprite m_uisprLock;
    private UITexture m_uitexRuneTex;

    void Awake()
    {
        // Takes the first UISprite and UITexture found among the children as the lock and the
        // icon. A new slot starts out showing the lock.
        m_uisprLock = gameObject.transform.GetComponentInChildren<UISprite>();
        m_uitexRuneTex = gameObject.transform.GetComponentInChildren<UITexture>();
        m_uisprLock.gameObject.SetActive(true);
        m_uitexRuneTex.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any lock change also empties the slot, so setLock(false) on an equipped slot drops its rune.
    /// </summary>
    public void setLock(bool bLock)
    {
        m_bIsLock = bLock;
        m_uisprLock.gameObject.SetActive(m_bIsLock);
        m_uitexRuneTex.gameObject.SetActive(false);
        m_bEquipRune = false;
        m_n32ID = null;
    }

    public String RuneID
    {
        get
        {
            return m_n32ID;
        }
    }

    public int Pos
    {
        get { return m_n32Pos; }
        set { m_n32Pos = value; }
    }

    public void setRuneID(String id)
    {
        // Equipping into a locked slot unlocks it first.
        if (m_bIsLock)
        {
            setLock(false);
        }
        if (string.IsNullOrEmpty(id))
        {
            m_uitexRuneTex.gameObject.SetActive(false);
            m_bEquipRune = false;
            m_n32ID = null;
            return;
        }

        m_bEquipRune = true;
        m_n32ID = id;

        // Searches the card group's runes first and falls back to the full rune list only when
        // that search finds nothing.
        UserRuneInfo userRuneInfo = null;
        if (UserData.Instance.CardGroup != null)
        {
            userRuneInfo = UserData.Instance.CardGroup.GetUserRuneInfo(m_n32ID);
        }
        if (userRuneInfo == null && UserData.Instance.Runes != null)
        {
            userRuneInfo = UserData.Instance.Runes.GetUserRuneInfo(m_n32ID);
        }

        if (userRuneInfo == null)
        {
            DebugLog.LogError("userruneInfo == null---: " + m_n32ID);
        }

        if (userRuneInfo == null)
        {
            DebugLog.LogError("userruneInfo == null---: " + m_n32ID);
            // An unknown ID leaves the slot empty, because the recursive call with null takes the
            // early return above.
            setRuneID(null);
            return;
        }

        // The icon is assigned and shown only when the load delegate runs, while IsEquipRune is
        // already true.
        ResourceSystem.Load(Common.GetRuneIconPath(userRuneInfo.RuneId), delegate(UnityEngine.Object asset)
        {
            m_uitexRuneTex.mainTexture = asset as Texture;
            m_uitexRuneTex.gameObject.SetActive(true);
        });
    }

    public bool IsEquipRune
    {
        get
        {
            return m_bEquipRune;
        }
    }

    public bool IsLock
    {
        get
        {
            return m_bIsLock;
        }
    }



    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
    }

    void OnClick()
    {
        if (!string.IsNullOrEmpty(m_n32ID))
        {
            UserRuneInfo info = null;
            // Unlike setRuneID, this lookup prefers the full rune list and uses the card group
            // only when that list is null.
            if (UserData.Instance.Runes != null)
            {
                info = UserData.Instance.Runes.GetUserRuneInfo(m_n32ID);
            }
            else
            {
                if (UserData.Instance.CardGroup != null)
                {
                    info = UserData.Instance.CardGroup.GetUserRuneInfo(m_n32ID);
                }
            }

            if (info != null)
            {
                GuideSystem.Instance.OnEvent(GuideCondition.ClickRune);
                TiptopCardDetails.CreateRuneID(m_n32ID, "round_xiexia", "round_queding", delegate(string id, int btnid)
                {
                    // The delegate reads m_n32ID when the button is pressed, so it sends the
                    // slot's ID at that moment.
                    if (btnid == 0)
                    {
                        SendMessageUpwards("OnGUIUnEquipRune", m_n32ID);
                    }
                });
            }
        }
    }

}
