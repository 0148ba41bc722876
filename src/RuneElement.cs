/*
 * One rune tile with three display states. Init shows only a placeholder icon chosen by property.
 * ActiveEx shows the rune image, the stars and the icon overlay. Active shows the image and stars
 * without the icon. Only Active stores the rune id, and a click opens the rune details only when
 * an id is stored.
 */
using UnityEngine;

public class RuneElement : MonoBehaviour
{
    public GameObject m_objRuneHead;
    public GameObject m_objRuneHeadMsg;
    public UITexture m_uitexRuneTex;
    public UISprite m_uiHeaderSprite;
    public StarNumManager m_StarNumManager;
    private string m_strID = string.Empty;

    public void Init( RuneInfo runeInfo )
    {
        // The stars are set here but stay hidden until ActiveEx or Active shows them.
        m_strID = string.Empty;
        m_StarNumManager.setStarNum( runeInfo.Star );
        m_StarNumManager.gameObject.SetActive( false );
        m_uitexRuneTex.gameObject.SetActive( false );
        // The sprite name is "runeIcon" plus the property, so property "3" gives "runeIcon3".
        m_uiHeaderSprite.spriteName = "runeIcon" + runeInfo.Property;
        m_uiHeaderSprite.gameObject.SetActive( true );
    }

    public void Active( RuneInfo info )
    {
        m_strID = info.RuneId;
        ResourceSystem.Load( Common.GetRuneImgPath( info.RuneId ), asset =>
        {
            m_uitexRuneTex.mainTexture = asset as Texture;
        } );

        m_uitexRuneTex.gameObject.SetActive( true );

        m_uiHeaderSprite.gameObject.SetActive( false );
        m_StarNumManager.gameObject.SetActive( true );
        m_StarNumManager.setStarNum( info.Star );
    }

    public void ActiveEx( RuneInfo info )
    {
        m_strID = string.Empty;
        ResourceSystem.Load( Common.GetRuneImgPath( info.RuneId ), asset =>
        {
            m_uitexRuneTex.mainTexture = asset as Texture;
        } );

        m_uitexRuneTex.gameObject.SetActive( true );

        m_uiHeaderSprite.gameObject.SetActive( true );
        m_StarNumManager.gameObject.SetActive( true );
        m_StarNumManager.setStarNum( info.Star );
    }

    void OnApplicationPause( bool pause )
    {
        DebugLog.Log( "OnApplicationPause = " + pause );
        if ( pause )
            return;
    }
    void OnCallback( string id, int btnid )
    {

    }
    void OnClickRune()
    {
        if ( m_strID != string.Empty )
        {
            // OnCallback ignores its arguments, so nothing here reacts to what the details window
            // reports back.
            TiptopCardDetails.CreateBaseRuneID( m_strID, null, null, OnCallback, false );
        }
    }
}
