/*
 * A rune collection screen. On load it asks the server for the player's rune ids and builds one
 * grid row for every rune of property 1 to 4 from the local rune database. It then upgrades the
 * rows for owned runes so they become clickable. Rows are kept in four lists indexed by property
 * minus one (1 ground, 2 water, 3 wind, 4 hot), and the four filter buttons toggle these lists.
 * Each button's flag also greys its background through Update. OnBackButton destroys all rows and
 * resets the flags so the next OnLoad starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_Runes : MonoBehaviour
{
    public GameObject m_objElementPrefab;
    public UIGrid m_objGrids;
    public UISprite m_uiSpriteBackground1;
    public UISprite m_uiSpriteBackground2;
    public UISprite m_uiSpriteBackground3;
    public UISprite m_uiSpriteBackground4;
    private bool m_bChangeColor1 = false;
    private bool m_bChangeColor2 = false;
    private bool m_bChangeColor3 = false;
    private bool m_bChangeColor4 = false;
    List<GameObject> m_objWater = new List<GameObject>();
    List<GameObject> m_objHot = new List<GameObject>();
    List<GameObject> m_objWind = new List<GameObject>();
    List<GameObject> m_objGround = new List<GameObject>();
    /// <summary>
    /// This array is filled in OnLoad rather than here, and its index is the property minus one.
    /// </summary>
    List<GameObject>[] m_objRunes = new List<GameObject>[4];
    void OnLoad( UISystem.LoadOperation op )
    {
        m_objRunes[0] = m_objGround;
        m_objRunes[1] = m_objWater;
        m_objRunes[2] = m_objWind;
        m_objRunes[3] = m_objHot;


        // The screen stays loading until OnAckGetUserRuneIds calls OnLoadOK, and a failed request
        // leaves the screen.
        op.bInLoading = true;
        HttpClient.Instance.Request( "rune.php?do=GetUserRuneIds", null, OnAckGetUserRuneIds );
    }
    void OnAckGetUserRuneIds( Response res )
    {
        UISystem.Instance.OnLoadOK( this.gameObject );
        if ( res.NetError || !res.Success )
        {
            UISystem.Instance.Backward( this.gameObject );
            return;
        }

        RuneInfo[] runes = RuneDataBase.Instance.GetRunes( RuneMask.All );
        for ( int i = 0 ; i < runes.Length ; i++ )
        {
            // Property must parse as an integer. Only properties 1 to 4 get a row, so runes
            // outside that range never appear in the grid.
            if ( ( int.Parse( runes[i].Property ) >= 1 && int.Parse( runes[i].Property ) <= 4 ) == false )
            {
                continue;
            }
            GameObject row = GameObject.Instantiate( m_objElementPrefab ) as GameObject;
            row.transform.parent = m_objGrids.gameObject.transform;
            row.transform.localPosition = new Vector3( 0, 0, 0 );
            row.transform.localScale = Vector3.one;
            // Rows are named property_star_id with the id padded to ten digits. For example,
            // property "2", star "3" and id "45" give "2_3_0000000045". The owned-rune pass
            // rebuilds the same name to find the row.
            string paddedId = int.Parse( runes[i].RuneId ).ToString( "0000000000" );
            row.name = runes[i].Property + "_" + runes[i].Star + "_" + paddedId;
            RuneElement element = row.GetComponent<RuneElement>();
            // ActiveEx shows every rune with its overlay and leaves it unclickable. Owned runes
            // are switched to Active below.
            element.ActiveEx( runes[i] );
            m_objRunes[int.Parse( runes[i].Property ) - 1].Add( row );
        }

        for ( int i = 0 ; i < res.Data["RuneIds"].Count ; ++i )
        {
            RuneInfo runeInfo = RuneDataBase.Instance.GetRuneForID( res.Data["RuneIds"][i].ToString() );
            // Owned ids missing from the database are logged and skipped. Ids whose row was never
            // built, because their property is outside 1 to 4, are skipped by the row check.
            if ( runeInfo == null )
            {
                DebugLog.Log( "don't find cardid " + res.Data["RuneIds"][i].ToString() );
                continue;
            }
            string paddedId = int.Parse( runeInfo.RuneId ).ToString( "0000000000" );
            string rowName = runeInfo.Property + "_" + runeInfo.Star + "_" + paddedId;
            Transform row = m_objGrids.gameObject.transform.FindChild( rowName );
            if ( row )
            {
                RuneElement element = row.gameObject.GetComponent<RuneElement>();
                element.Active( runeInfo );
            }
        }
        m_objGrids.Reposition();
    }

    /// <summary>
    /// Back is called one tick after a filter change, so the scroll panel resets after the grid has
    /// been repositioned.
    /// </summary>
    void Back()
    {
        (m_objGrids.transform.parent).GetComponent<UIDraggablePanel>().ResetPosition();
    }
    void Update()
    {
        // Each set flag greys its background to half brightness, and a cleared flag restores
        // white. The colors are rewritten every frame from the flags.
        if ( m_bChangeColor1 == true )
        {
            m_uiSpriteBackground1.color = new Color( 0.5f, 0.5f, 0.5f );
        }
        else
        {
            m_uiSpriteBackground1.color = new Color( 1f, 1f, 1f );
        }
        if ( m_bChangeColor2 == true )
        {
            m_uiSpriteBackground2.color = new Color( 0.5f, 0.5f, 0.5f );
        }
        else
        {
            m_uiSpriteBackground2.color = new Color( 1f, 1f, 1f );
        }
        if ( m_bChangeColor3 == true )
        {
            m_uiSpriteBackground3.color = new Color( 0.5f, 0.5f, 0.5f );
        }
        else
        {
            m_uiSpriteBackground3.color = new Color( 1f, 1f, 1f );
        }
        if ( m_bChangeColor4 == true )
        {
            m_uiSpriteBackground4.color = new Color( 0.5f, 0.5f, 0.5f );
        }
        else
        {
            m_uiSpriteBackground4.color = new Color( 1f, 1f, 1f );
        }
    } 

    void OnBackButton()
    {
        // Rows are destroyed and forgotten, and every element shown again, before going back,
        // so a reload starts with an empty grid.
        for ( int j = 0 ; j < m_objRunes.Length ; j++ )
        {
            for ( int i = 0 ; i < m_objRunes[j].Count ; i++ )
            {
                Destroy( m_objRunes[j][i] );
            }
            m_objRunes[j].Clear();
        }
        // Clearing the flags restores all four backgrounds to white on the next Update.
        m_bChangeColor1 = m_bChangeColor2 = m_bChangeColor3 = m_bChangeColor4 = false;
        

        UISystem.Instance.Backward( this.gameObject );
    }

    void OnClickHot()
    {
        // Each filter click flips its flag and the active state of each of its rows. Since rows
        // start active, the first click hides that property's runes and greys the button, and the
        // second click shows them again. Hot runes are property 4, list index 3 and background 4.
        if ( m_bChangeColor4 == true )
        {
            m_bChangeColor4 = false;
        }
        else
        {
            m_bChangeColor4 = true;
        }
        for ( int i = 0 ; i < m_objHot.Count ; i++ )
        {
            if ( m_objHot[i].activeSelf )
            {
                m_objHot[i].SetActive( false );
            }
            else
            {
                m_objHot[i].SetActive( true );
            }
        }
        
        m_objGrids.Reposition();
        GameClient.Instance.NextTick( Back );
    }

    void OnClickGround()
    {
        // This is the same toggle for ground runes: property 1, list index 0 and background 1.
        if ( m_bChangeColor1 == true )
        {
            m_bChangeColor1 = false;
        }
        else
        {
            m_bChangeColor1 = true;
        }
        for ( int i = 0 ; i < m_objGround.Count ; i++ )
        {
            if ( m_objGround[i].activeSelf )
            {
                m_objGround[i].SetActive( false );
            }
            else
            {
                m_objGround[i].SetActive( true );
            }
        }
        
        m_objGrids.Reposition();
        GameClient.Instance.NextTick( Back );
    }
    void OnClickWind()
    {
        // Wind runes: property 3, list index 2 and background 3.
        if ( m_bChangeColor3 == true )
        {
            m_bChangeColor3 = false;
        }
        else
        {
            m_bChangeColor3 = true;
        }
        for ( int i = 0 ; i < m_objWind.Count ; i++ )
        {
            if ( m_objWind[i].activeSelf )
            {
                m_objWind[i].SetActive( false );
            }
            else
            {
                m_objWind[i].SetActive( true );
            }
        }
        
        m_objGrids.Reposition();
        GameClient.Instance.NextTick( Back );
    }
    void OnClickWater()
    {
        // Water runes: property 2, list index 1 and background 2.
        if ( m_bChangeColor2 == true )
        {
            m_bChangeColor2 = false;
        }
        else
        {
            m_bChangeColor2 = true;
        }
        for ( int i = 0 ; i < m_objWater.Count ; i++ )
        {
            if ( m_objWater[i].activeSelf )
            {
                m_objWater[i].SetActive( false );
            }
            else
            {
                m_objWater[i].SetActive( true );
            }
        }
        
        m_objGrids.Reposition();
        GameClient.Instance.NextTick( Back );
    }
}
