/*
 * Shows a card's head picture and star count. Active stores the card id, so a tap on the card
 * opens its details. ActiveEx and Init clear the id, so a tap does nothing. Both load the head
 * texture asynchronously.
 */
using UnityEngine;

public class CardElement : MonoBehaviour
{
    public UITexture m_uitexCardTex;
    public UISprite m_uiHeaderSprite;
    public StarNumManager m_StarNumManager;

    string m_strID = string.Empty;

    public void Init(CardInfo cardInfo)
    {
        m_strID = string.Empty;
        // The stars are set, then hidden, and ActiveEx shows them again, so after Init they are
        // visible.
        m_StarNumManager.setStarNum(cardInfo.Star);
        m_StarNumManager.gameObject.SetActive(false);
        ActiveEx(cardInfo);
    }

    public void Active(CardInfo info)
    {
        m_strID = info.CardId;

        ResourceSystem.Load(Common.GetCardHeadPath(info.CardId),(Object asset)=>{
            m_uitexCardTex.mainTexture = asset as Texture;
        });
        m_uitexCardTex.gameObject.SetActive(true);
        // Active hides the header sprite, while ActiveEx shows it.
        m_uiHeaderSprite.gameObject.SetActive(false);
        m_StarNumManager.gameObject.SetActive(true);
    }

    public void ActiveEx(CardInfo info)
    {
        m_strID = string.Empty;
        m_StarNumManager.gameObject.SetActive(true);

        ResourceSystem.Load(Common.GetCardHeadPath(info.CardId), (Object asset) =>
        {
            m_uitexCardTex.mainTexture = asset as Texture;
        });
        m_uitexCardTex.gameObject.SetActive(true);
        m_uiHeaderSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only logs the pause state; it takes no other action for either value.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
    }

    void OnCallback(string id, int btnid)
    {
    }

    void OnClickCard()
    {
        // An empty id, left by Init or ActiveEx, makes the tap do nothing.
        if (m_strID != string.Empty)
        {
            TiptopCardDetails.CreateBaseCardID(m_strID, null, null, OnCallback, false);
        }
    }
}
