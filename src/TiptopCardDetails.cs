using System;
using UnityEngine;

/// <summary>
/// The full card or rune detail popup (a message box with a TipCardMsg or a TipRuneMsg on it) and
/// the static calls that open it: a base card or rune from the tables, or a card or rune the
/// player owns by its user id. A caller may pass the sprites of up to two buttons and a callback
/// that gets (id, button index); a tap on a button or on the popup closes it.
/// </summary>
public class TiptopCardDetails : MonoBehaviour
{
    const string PATH = "CommonWindows/TiptopCardDetails";

    public TipCardMsg m_TipCardMsg;
    public TipRuneMsg m_TipRuneMsg;
    public UISprite m_uisprButton1;
    public UISprite m_uisprButton2;

    string m_strID;
    Action<string, int> m_pfunCallback;

    /// <summary>A card of the table at level 0.</summary>
    public static void CreateBaseCardID(string id, string btn1 = null, string btn2 = null, Action<string, int> cb = null, bool bShowExp = false)
    {
        CreateBaseCardID(id, 0, 0, 0, 0, 0, btn1, btn2, cb, bShowExp);
    }

    public static void CreateBaseCardID(string id, int level, int energy, string btn1, string btn2, Action<string, int> cb, bool bShowExp)
    {
        CreateBaseCardID(id, level, energy, 0, 0, 0, btn1, btn2, cb, bShowExp);
    }

    /// <summary>A card of the table at a level, with its exp, evolution, evolution skill and evolution count.</summary>
    public static void CreateBaseCardID(string id, int level, int energy, int evolveNum = 0, int newSkill = 0, int evolveTimes = 0, string btn1 = null, string btn2 = null, Action<string, int> cb = null, bool bShowExp = false)
    {
        Open(id, btn1, btn2, cb, delegate(TiptopCardDetails tip)
        {
            tip.m_TipRuneMsg.gameObject.SetActive(false);
            tip.m_TipCardMsg.setCardID(id, level, energy, evolveNum, newSkill, evolveTimes);
            tip.m_TipCardMsg.showExp(bShowExp);
        });
    }

    /// <summary>A card the player owns, by its user card id, with its exp bar.</summary>
    public static void CreateCardID(string userCardId, string btn1 = null, string btn2 = null, Action<string, int> cb = null)
    {
        UserCardInfo info = null;
        if (UserData.Instance.Cards != null)
        {
            info = UserData.Instance.Cards.GetUserCardInfo(userCardId);
        }
        if (info == null && UserData.Instance.CardGroup != null)
        {
            info = UserData.Instance.CardGroup.GetUserCardInfo(userCardId);
        }
        if (info == null)
        {
            DebugLog.LogWarning("TiptopCardDetails: no user card " + userCardId);
            return;
        }
        Open(userCardId, btn1, btn2, cb, delegate(TiptopCardDetails tip)
        {
            tip.m_TipRuneMsg.gameObject.SetActive(false);
            tip.m_TipCardMsg.setCardID(info.CardId, info.Level, info.Exp, info.Evolution, info.SkillNew, info.WashTime);
            tip.m_TipCardMsg.showExp(true);
        });
    }

    /// <summary>A rune of the table at level 0.</summary>
    public static void CreateBaseRuneID(string id, string btn1 = null, string btn2 = null, Action<string, int> cb = null, bool bShowExp = false)
    {
        CreateBaseRuneID(id, 0, 0, btn1, btn2, cb, bShowExp);
    }

    /// <summary>A rune of the table at a level with its exp.</summary>
    public static void CreateBaseRuneID(string id, int level, int exp, string btn1 = null, string btn2 = null, Action<string, int> cb = null, bool bShowExp = true)
    {
        Open(id, btn1, btn2, cb, delegate(TiptopCardDetails tip)
        {
            tip.m_TipCardMsg.gameObject.SetActive(false);
            tip.m_TipRuneMsg.setRuneID(id, level, exp);
            tip.m_TipRuneMsg.showExp(bShowExp);
        });
    }

    /// <summary>A rune the player owns, by its user rune id, with its exp bar.</summary>
    public static void CreateRuneID(string userRuneId, string btn1 = null, string btn2 = null, Action<string, int> cb = null)
    {
        UserRuneInfo info = null;
        if (UserData.Instance.Runes != null)
        {
            info = UserData.Instance.Runes.GetUserRuneInfo(userRuneId);
        }
        if (info == null && UserData.Instance.CardGroup != null)
        {
            info = UserData.Instance.CardGroup.GetUserRuneInfo(userRuneId);
        }
        if (info == null)
        {
            DebugLog.LogWarning("TiptopCardDetails: no user rune " + userRuneId);
            return;
        }
        Open(userRuneId, btn1, btn2, cb, delegate(TiptopCardDetails tip)
        {
            tip.m_TipCardMsg.gameObject.SetActive(false);
            tip.m_TipRuneMsg.setRuneID(info.RuneId, info.Level, info.Exp);
            tip.m_TipRuneMsg.showExp(true);
        });
    }

    static void Open(string id, string btn1, string btn2, Action<string, int> cb, Action<TiptopCardDetails> fill)
    {
        UISystem.Instance.CreateMessageBox(PATH, delegate(GameObject box)
        {
            TiptopCardDetails tip = box.GetComponent<TiptopCardDetails>();
            tip.m_strID = id;
            tip.m_pfunCallback = cb;
            tip.SetButton(tip.m_uisprButton1, btn1);
            tip.SetButton(tip.m_uisprButton2, btn2);
            fill(tip);
        });
    }

    void SetButton(UISprite button, string sprite)
    {
        button.gameObject.SetActive(!string.IsNullOrEmpty(sprite));
        button.spriteName = sprite;
    }

    void OnClickButton1()
    {
        Close(0);
    }

    void OnClickButton2()
    {
        Close(1);
    }

    /// <summary>A tap on the popup outside the buttons.</summary>
    void OnClickClose()
    {
        Close(-1);
    }

    void Close(int btnid)
    {
        UISystem.Instance.DestroyMessageBox(gameObject);
        if (btnid < 0)
        {
            return;
        }
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.ClickTipTopDetail);
        if (m_pfunCallback != null)
        {
            m_pfunCallback(m_strID, btnid);
        }
    }
}
