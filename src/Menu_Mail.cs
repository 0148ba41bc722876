/*
 * A mail (ticket) screen built from two components. MailRecord is one list row that holds its
 * ticket JSON. Menu_Mail fetches the tickets, builds the rows and switches between the list and
 * one opened ticket. A row click calls ShowContent, which remembers the row in m_objOpeanMail.
 * Leaving the detail view marks an unread ticket as read, both locally and on the server, and a
 * delete removes the row once the server confirms. m_n32NewMailCnt counts tickets whose Status is
 * "0" and is written to the user's NewEmail when the screen closes.
 */
using UnityEngine;
using LitJson;


public class MailRecord : MonoBehaviour
{
    public UILabel m_objRecordName;
    public UISprite m_objStatusIcon;
    public JsonData m_objData;
    GameObject m_objInterface = null;
    /// <summary>
    /// The other members read m_objData, which Init sets. A row built without an interface ignores
    /// clicks.
    /// </summary>
    public void Init( JsonData data, GameObject objInterface )
    {
        m_objInterface = objInterface;
        m_objRecordName.text = data["AddDate"]+" "+data["Title"].ToString();
        string recordName=m_objRecordName.text;
        // Labels of 55 characters or more are cut to their first 55 characters plus "  ...", so a
        // 60-character label shows 55 characters and the ellipsis.
        if(recordName.Length>=55)
            m_objRecordName.text=recordName.Substring(0,55)+"  ...";

        m_objData = data;
        // Status "1" shows the read icon and "0" shows the new-mail icon. Any other value leaves
        // the prefab's sprite name unchanged.
        if ( data["Status"].ToString() == "1" )
        {

            m_objStatusIcon.spriteName = "button_round_down";

        }
        else if ( data["Status"].ToString() == "0" )
        {

            m_objStatusIcon.spriteName = "icon_new";

        }

        m_objStatusIcon.MakePixelPerfect();

    }

    public string GetStatus()
    {
        return m_objData["Status"].ToString();

    }
    public void ChangeStatus( string status )
    {
        // The status is written back into the row's JSON, so later GetStatus calls and Menu_Mail's
        // unread checks see the new value.
        m_objData["Status"] = status;
        if ( m_objData["Status"].ToString() == "1" )
        {
            m_objStatusIcon.spriteName = "button_round_down";
        }
        else if ( m_objData["Status"].ToString() == "0" )
        {
            m_objStatusIcon.spriteName = "icon_new";
        }

        m_objStatusIcon.MakePixelPerfect();
    }


    public string GetTicketId()
    {
        Debug.Log("---idididi---"+m_objData["TicketPostId"].ToString());
        return m_objData["TicketPostId"].ToString();

    }

    void OnClickRecord()
    {
        if ( m_objInterface == null )
        {
            return;
        }

        Menu_Mail mMail = m_objInterface.GetComponent<Menu_Mail>();
        mMail.ShowContent( this, m_objData["Content"].ToString(), m_objData["Title"].ToString() );
    }
}


public class Menu_Mail : MonoBehaviour
{
    public GameObject m_objMailRecordPrefab;
    public UIGrid m_objListGrids;
    public GameObject m_objMailRecordList;

    public GameObject m_objContentTitleBackground;
    public GameObject m_objDetailObj;
    public UILabel m_objDetailContent;
    public UILabel m_objTitle;
    public GameObject m_objContentBackground;
    public GameObject m_objComplaintPrefab;
    public UISprite m_uiSpriteButtonBackground1;
    public UIDraggablePanel m_objDraagablePanel;
	public GameObject m_obj;
    MailRecord m_objOpeanMail = null;
    /// <summary>
    /// The unread count goes up for each Status "0" ticket on load and down when one is read or
    /// deleted.
    /// </summary>
    int m_n32NewMailCnt = 0;
	/// <summary>
	/// Rows are kept in server order. A deleted row leaves a null slot instead of shrinking the
	/// array.
	/// </summary>
	private GameObject[] mails;
    public UIButton m_Report;
    void OnLoad( UISystem.LoadOperation op )
    {
    	m_Report.gameObject.SetActive(true);
        // In report mode the ticket list is not fetched and the complaint form opens directly.
        // Otherwise the screen stays loading until OnAckGetTickets calls OnLoadOK.
        if ( UserData.Instance.ShowReport )
        {
            OnClickComplaintOrDel();
        }
        else
        {
            op.bInLoading = true;
            HttpClient.Instance.Request( "ticket.php?do=GetTicket", null, OnAckGetTickets );
        }
        this.transform.FindChild("right_buttons/button2").gameObject.SetActive(true);

    }
    void OnAckGetTickets( Response res )
    {
        UISystem.Instance.OnLoadOK( this.gameObject );
        if ( res.NetError || !res.Success )
        {
            // A failed fetch leaves the screen entirely.
            UISystem.Instance.Backward( this.gameObject );
            return;
        }

        
        mails=new GameObject[res.Data.Count];
        for ( int i = 0 ; i < res.Data.Count ; ++i )
        {
        	mails[i] = GameObject.Instantiate( m_objMailRecordPrefab ) as GameObject;
        	mails[i].transform.parent = m_objListGrids.gameObject.transform;
        	mails[i].transform.localScale = Vector3.one;
        	mails[i].transform.localPosition = new Vector3( 0, 0, 0 );
        	mails[i].name = i.ToString( "0000" );
        	if ( res.Data[i]["Status"].ToString() == "0" )
        	{
				m_n32NewMailCnt++;
        	}
			mails[i].GetComponent<MailRecord>().Init( res.Data[i], this.gameObject );
        }
        m_objListGrids.Reposition();
		RefreshList();
	}

	void UpdateTicketStatus()
	{

		for ( int i = 0 ; i < mails.Length ; ++i )
		{
			if(mails[i] == null)
				continue;

		  	MailRecord mail=mails[i].GetComponent<MailRecord>();
			if ( mail.GetStatus() == "0" )
			{      
                m_n32NewMailCnt--;
				mail.ChangeStatus( "1" );
				WWWForm mForm = new WWWForm();
                mForm.AddField( "TicketPostId", mail.m_objData["TicketPostId"].ToString() );
                HttpClient.Instance.Request( "ticket.php?do=ReadTicket", mForm, OnAckRead ); 
			}
		}
	}

    void RefreshList()
    {
        m_objDraagablePanel.ResetPosition();
        m_objListGrids.Reposition();
    }
    string ARMailStringReFormat( string content )
    {
        string text = string.Empty;
        string[] lines = content.Split( '\r', '\n' );
        for ( int i = 0 ; i < lines.Length ; i++ )
        {
            lines[i] = RTLService.RTL.GetText( lines[i], RTLService.RTL.NumberFormat.European, false, 70 );
            if ( lines[i].Trim() != string.Empty )
            {
                text += lines[i] + "\r\n";
            }
        }
        return text;

    }
    
    public void ShowContent( MailRecord record, string content, string title )
    {

        m_objOpeanMail = record;
        m_objMailRecordList.SetActive( false );
        m_objDetailObj.SetActive( true );

        // Line breaks are doubled before the <br> tags become line breaks, so only the original
        // breaks gain a blank line. For example, "a\r\nb<br>c" becomes "a\r\n\r\nb\r\nc".
        content = content.Replace( "\r\n", "\r\n\r\n" );
        m_objDetailContent.text = content.Replace( "<br>", "\r\n" );

        // The button sprite changes while a ticket is open, and OnClickComplaintOrDel then deletes
        // the ticket instead of opening a complaint. OnClickBack and OnAckDel restore the sprite.
        m_uiSpriteButtonBackground1.spriteName = "round_shanchu";
        m_objTitle.text = title;
        // The scroll positions reset one tick later, after the new text has been set.
        GameClient.Instance.NextTick( ResetContentPos );
    }

    void Start()
    {

    }
    void Update()
    {
        if ( m_objDetailObj.activeSelf )
        {
            m_objDetailContent.lineWidth = ( int )( m_objContentBackground.transform.localScale.x - m_objDetailContent.gameObject.transform.localPosition.x - 10 );
            BoxCollider box = m_objDetailContent.transform.gameObject.GetComponent<BoxCollider>();
            // Collider width is the background width in label units, and height is the label's
            // relative height scaled back up. The center places the box to the right of and below
            // the origin.
            box.size = new Vector3( m_objContentBackground.transform.localScale.x / m_objDetailContent.transform.localScale.x, m_objDetailContent.relativeSize.y * m_objDetailContent.transform.localScale.y, box.size.z );
            box.center = new Vector3( box.size.x / 2, -box.size.y / 2, box.center.z );
            m_objContentTitleBackground.transform.localScale = new Vector3( m_objContentBackground.transform.localScale.x, m_objContentTitleBackground.transform.localScale.y, m_objContentTitleBackground.transform.localScale.z );
        }
    }

    void ResetContentPos()
    {
        m_objDetailContent.gameObject.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        m_objListGrids.gameObject.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        m_objListGrids.Reposition();
    }
    void OnClickBack()
    {
        Debug.Log("OnClickBack_____");
        if ( m_objDetailObj.activeSelf )
        {
            Debug.Log("___m_objDetailObj_____"+m_objDetailObj.name);
            m_objMailRecordList.SetActive( true );
            m_objDetailObj.SetActive( false );
            m_uiSpriteButtonBackground1.spriteName = "round_wanjiashensu";
            m_objDetailContent.text = string.Empty;
            m_objTitle.text = string.Empty;
            // Opening a ticket does not mark it read. The read is recorded, locally and with a
            // ReadTicket request, only when the detail view is left.
            if ( m_objOpeanMail.GetStatus() == "0" )
            {  
                m_n32NewMailCnt--;
                m_objOpeanMail.ChangeStatus( "1" );
                WWWForm mForm = new WWWForm();
                mForm.AddField( "TicketPostId", m_objOpeanMail.GetTicketId() );

                 HttpClient.Instance.Request( "ticket.php?do=ReadTicket", mForm, OnAckRead );
            }
            m_objOpeanMail = null;
        }
        else
        {
            // Leaving the list publishes the unread count before going back.
            UserData.Instance.Info.NewEmail = m_n32NewMailCnt;
            UISystem.Instance.Backward( this.gameObject );
        }
    }

    void CloseView()
    {
        CancelInvoke( "CloseView" );
        UISystem.Instance.Backward( this.gameObject );

    }
    void CloseMenu()
    {
        UserData.Instance.Info.NewEmail = m_n32NewMailCnt;
        // CloseView cancels its own repeat on its first call, so this backs out only once, 0.1 s
        // after the message arrives.
        InvokeRepeating( "CloseView", 0.1f, 1f );
    }
    void OnAckRead( Response res )
    {

    }
    void OnClickComplaintOrDel()
    {
        // The same button deletes the open ticket in the detail view and opens the complaint form
        // over the list otherwise.
        if ( m_objDetailObj.activeSelf )
        {
                Debug.Log("____dddd__"+m_objOpeanMail.GetTicketId());
                WWWForm mForm = new WWWForm();
                mForm.AddField( "TicketPostId", m_objOpeanMail.GetTicketId() );
                HttpClient.Instance.Request( "ticket.php?do=DelTicket", mForm, OnAckDel );
                UISystem.Instance.ShowLoading( this.gameObject );

        }
        else
        {
            GameObject complaint = GameObject.Instantiate( m_objComplaintPrefab ) as GameObject;
            complaint.transform.parent = this.gameObject.transform;
            complaint.transform.localScale = Vector3.one;
            // The form is a child of this screen, so destroying the screen also removes it.
            complaint.transform.localPosition = new Vector3( 0, 0, -15 );

        }
    }

    void OnAckDel( Response res )
    {
        Debug.Log("OnAckdel....");
        UISystem.Instance.OnLoadOK( this.gameObject );
        if ( res.NetError || !res.Success )
        {
            // On failure the detail view stays open and the ticket is kept.
            return;
        }

        Debug.Log(m_objMailRecordList.name+"___");
    
        m_objMailRecordList.SetActive( true);
        m_objDetailObj.SetActive( false );
        m_uiSpriteButtonBackground1.spriteName = "round_wanjiashensu";
        m_objDetailContent.text = string.Empty;
        m_objTitle.text = string.Empty;

		for(int i=0;i<mails.Length;++i)
		{
			// The opened row is found by its GameObject. An unread row is taken off the count
			// before it is destroyed and its slot is set to null.
			if(mails[i] == m_objOpeanMail.gameObject)
			{
				if ( m_objOpeanMail.GetStatus() == "0" )
	            {  
	                m_n32NewMailCnt--;
	            }
				Destroy(mails[i]);
				mails[i]=null;
				m_objOpeanMail=null;
				break;
			}
		}
        GameClient.Instance.NextTick( ResetContentPos );
    }
}
