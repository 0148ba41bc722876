/*
 * Fills one sign-in award row from a JSON record. AwardType picks a fixed sprite or an
 * asynchronously loaded card or rune image, and AwardValue is formatted into a localized template
 * chosen by that type. LoginTimes is formatted into the date label for every record.
 */
using UnityEngine;
using LitJson;

public class AwardInfo : MonoBehaviour {

    public UISprite    m_objSpriteHeader;          //标志
    public UITexture   m_objTexHeader;
    public StringIDLabel   m_strDate;
    public StringIDLabel   m_strAward;                 //描述

    /// <summary>
    /// Expects AwardType, AwardValue and LoginTimes. For types 1 to 3 AwardValue is an amount; for
    /// types 4 and 5 it is an id. The index i is not read.
    /// </summary>
    public void Init(JsonData data, int i)
    {
        string type = data["AwardType"].ToString();
        string[] param = new string[1];
               
        if (type == "1")
        {
            m_objSpriteHeader.spriteName = "coin.jpg";
            m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
            param[0] = data["AwardValue"].ToString();
            // Types 1 to 5 map to templates activity1 to activity5. For example, type 2 with
            // AwardValue 50 formats activity2 with "50".
            m_strAward.stringID = "activity1";
            m_strAward.Format(param);
            m_objSpriteHeader.gameObject.SetActive(true);
        }
        else if (type == "2")
        {
            m_objSpriteHeader.spriteName = "icon_crash3";
            m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
            param[0] = data["AwardValue"].ToString();
            m_strAward.stringID = "activity2";
            m_strAward.Format(param);
            m_objSpriteHeader.gameObject.SetActive(true);
        }
        else if (type == "3")
        {
            m_objSpriteHeader.spriteName = "cash.jpg";
            m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
            param[0] = data["AwardValue"].ToString();
            m_strAward.stringID = "activity3";
            m_strAward.Format(param);
            m_objSpriteHeader.gameObject.SetActive(true);
        }
        else if (type == "4")//英雄
        {
            // The card portrait arrives through a callback that may run after Init returns; a null
            // result only logs.
            ResourceSystem.Load(Common.GetCardHeadPath(data["AwardValue"].ToString()), delegate(Object texture)
            {
                m_objTexHeader.mainTexture = texture as Texture;
                if (m_objTexHeader.mainTexture == null)
                {
                    DebugLog.Log("header pic " + data["AwardValue"].ToString() + " is Null");
                }
            });
            // A missing card leaves an empty name instead of throwing, as a missing rune does.
            CardInfo card = Singleton<CardDataBase>.Instance.GetCardForID(data["AwardValue"].ToString());
            if (card != null)
            {
                param[0] = card.CardName;

            }
            else
            {
                param[0] = string.Empty;

            }
            m_objTexHeader.gameObject.SetActive(true);
            m_strAward.stringID = "activity4";
            m_strAward.Format(param);
        }
        else if (type == "5")//符石
        {
            ResourceSystem.Load(Common.GetRuneImgPath(data["AwardValue"].ToString()), delegate(Object texture)
            {
                m_objTexHeader.mainTexture = texture as Texture;
                if (m_objTexHeader.mainTexture == null)
                {
                    DebugLog.Log("header pic " + data["AwardValue"].ToString() + " is Null");
                }
            });
            // A rune missing from the database gives an empty name in the template.
            RuneInfo rune = Singleton<RuneDataBase>.Instance.GetRuneForID(data["AwardValue"].ToString());

            m_objTexHeader.gameObject.SetActive(true);
            param[0] = rune != null ? rune.RuneName : string.Empty;
            m_strAward.stringID = "activity5";
            m_strAward.Format(param);
        }

        // Runs for every type, including unknown ones, so every record needs LoginTimes.
        string[] param1 = new string[1];
        param1[0] = data["LoginTimes"].ToString();
        m_strDate.Format(param1);
    }

    /// <summary>
    /// Only logs the pause state and does nothing else.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
    }
}
