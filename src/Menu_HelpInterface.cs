/*
 * A help screen. On load it reads a per-language JSON text asset and builds one row under the grid
 * for each entry of its "name" array. It then switches between that list and a detail view.
 * ShowContent moves to the detail view, and OnClickBack returns to the list, or leaves the screen
 * when the list is already showing.
 */
using UnityEngine;
using LitJson;

public class Menu_HelpInterface : MonoBehaviour
{
    public GameObject m_objHelpRecordPrefab;
    public UIGrid m_objListGrids;
    public GameObject m_objHelpRecordList;
    public GameObject m_objDetailObj;
    public UILabel m_objDetailContent;
    public UILabel m_objTitle;
    public GameObject m_objContentBackground;
    void OnLoad( UISystem.LoadOperation op )
    {
        // Loading is flagged off at once, since the data comes from a local resource and there is
        // no server reply to wait for.
        op.bInLoading = false;
        ResourceSystem.Load( "Language/help_" + LanguageSystem.Instance.CurrentLanguage, asset =>
        {
            TextAsset txt = asset as TextAsset;
            JsonData result = JsonMapper.ToObject( txt.text );
            Resources.UnloadAsset( txt );
            for ( int i = 0 ; i < result["name"].Count ; ++i )
            {
                GameObject row = GameObject.Instantiate( m_objHelpRecordPrefab ) as GameObject;
                row.transform.parent = m_objListGrids.gameObject.transform;
                row.transform.localScale = Vector3.one;
                row.transform.localPosition = new Vector3( 0, 0, 0 );
                // Rows are named by their index with four digits, so 0 gives "0000" and 12 gives
                // "0012".
                row.name = i.ToString( "0000" );
                HelpRecord record = row.GetComponent<HelpRecord>();
                record.Init( result["name"][i], gameObject );

            }
            m_objListGrids.Reposition();
        } );
    }

    public void ShowContent( string content, string title )
    {
        m_objHelpRecordList.SetActive( false );
        m_objDetailObj.SetActive( true );
        m_objDetailContent.text = content;
        m_objTitle.text = title;
        GameClient.Instance.NextTick( ResetContentPos );

    }

    void Update()
    {
        if ( m_objDetailObj.activeSelf )
        {
            BoxCollider box = m_objDetailContent.transform.gameObject.GetComponent<BoxCollider>();
            // Width is the background's scale divided by the label's scale, which converts it into
            // label units: a background of 600 over a label scale of 20 gives 30. The center then
            // places the box to the right of and below the label's origin.
            box.size = new Vector3( m_objContentBackground.transform.localScale.x / m_objDetailContent.transform.localScale.x, m_objDetailContent.relativeSize.y, box.size.z );
            box.center = new Vector3( box.size.x / 2, -box.size.y / 2, box.center.z );
        }	
    }
    void ResetContentPos()
    {
        m_objDetailContent.gameObject.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }
    void OnClickBack()
    {
        if ( m_objDetailObj.activeSelf )
        {
            m_objHelpRecordList.SetActive( true );
            m_objDetailObj.SetActive( false );
            m_objDetailContent.text = string.Empty;
            m_objTitle.text = string.Empty;
            
        }
        else
        {
            UISystem.Instance.Backward( this.gameObject );
        }
    }
}
