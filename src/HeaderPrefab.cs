/*
 * A head-portrait tile. Init stores the menu object and the HeadersInterface that the click
 * handler needs, then shows either a default head or a card's head. m_strID decides whether the
 * tile is clickable: an empty id ignores clicks, and any other value is passed to
 * Menu_SetInterface.Select and ChangeView.
 */
using UnityEngine;

public class HeaderPrefab : MonoBehaviour
{

    GameObject m_objMenuSetInterface;
    public UITexture m_uitexCardTex;
    public UISprite m_uitexCardTexSprite;

    string m_strID = string.Empty;
    HeadersInterface headersInterface;
    public void Init( GameObject obj, CardInfo cardInfo,HeadersInterface headers)
    {
    	headersInterface=headers;
        m_objMenuSetInterface = obj;
        // With no card, the tile shows the default head for id "0" and the player's sex and hides
        // the overlay sprite. The id "0" keeps the tile clickable.
        if ( cardInfo == null )
        {
            m_strID = "0";
            ResourceSystem.Load( Common.GetCardHeadPath( "0", UserData.Instance.Info.Sex.ToString() ), asset =>
            {
                m_uitexCardTex.mainTexture = asset as Texture;
            } );
            if ( m_uitexCardTexSprite != null )
            {
                m_uitexCardTexSprite.gameObject.SetActive( false );
            }
            m_uitexCardTex.gameObject.SetActive( true );
            return;
        }
     	
        ActiveEx( cardInfo );
    }
     
    void OnApplicationPause( bool pause ) 
    {
        DebugLog.Log( "OnApplicationPause = " + pause );
        if ( pause )
            return;  

    }

    public void Active( CardInfo info )
    {
        m_strID = info.CardId;
        ResourceSystem.Load( Common.GetCardHeadPath( info.CardId ), asset =>
        {
            m_uitexCardTex.mainTexture = asset as Texture;
        } );

        m_uitexCardTex.gameObject.SetActive( true );

        m_uitexCardTexSprite.gameObject.SetActive( false );

    }

    public void ActiveEx( CardInfo info )
    {
        // ActiveEx clears the id, so the tile shows the card with its overlay sprite but ignores
        // clicks. Active stores the id and hides the overlay.
        m_strID = string.Empty;
        ResourceSystem.Load( Common.GetCardHeadPath( info.CardId ), asset =>
        {
            m_uitexCardTex.mainTexture = asset as Texture;
        } );

        m_uitexCardTex.gameObject.SetActive( true );

        m_uitexCardTexSprite.gameObject.SetActive( true );
    }
    
    void OnClickHeader()
    {
        if ( m_strID == string.Empty )
        {
            return;
        }
        Menu_SetInterface menuSet = m_objMenuSetInterface.GetComponent<Menu_SetInterface>();
        menuSet.Select( m_strID );
		headersInterface.ChangeView(m_strID);
    }
}
