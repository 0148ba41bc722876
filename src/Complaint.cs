/*
 * A complaint form where the player types a title and a body. Each frame it keeps the text widths
 * and click boxes sized to the body background. Sending posts both fields to the ticket endpoint.
 * Start fetches the two BoxColliders that Update resizes every frame. A successful reply shows a
 * message box and then destroys the form through OnClickBack. A failed reply leaves the form open
 * with its text.
 */
using UnityEngine;

public class Complaint : MonoBehaviour
{
    public UILabel m_objTitle;
    public UIInput m_objInputTitle;
    public UILabel m_objContent;
    public UIInput m_objInputContent;
    public GameObject m_objContentTitleBackground;
    public GameObject m_objContentBackground;
    public UIAnchor m_anchor; 
    /// <summary>
    /// Only sprites from the ui_text atlas are made pixel perfect; the others keep their scene
    /// scale.
    /// </summary>
    void Start()
    {
        m_objInputConentBox = m_objInputContent.gameObject.GetComponent<BoxCollider>();
        m_objInputTitleBox = m_objInputTitle.gameObject.GetComponent<BoxCollider>();
        UISprite[] sprites = this.gameObject.transform.GetComponentsInChildren<UISprite>();
        foreach ( UISprite sprite in sprites )
        {
            if ( sprite.atlas.name != "ui_text" )
            {
                continue;
            }
            sprite.MakePixelPerfect();
        }
    }
    string m_strOldContent = string.Empty;
    void Update()
    {
        Vector3 pos=this.m_anchor.transform.localPosition;
        Debug.Log(m_objInputContent.selected);
        // While the body input is selected, the anchor is disabled so it cannot move the panel
        // back, and the panel is lifted to y = 100. Deselecting the input drops the panel to 0 and
        // gives control back to the anchor.
        if (this.m_objInputContent.selected)
        {
            this.m_anchor.enabled = false;
            pos.y=100f;
        }
        else
        {
            pos.y=0f;
            this.m_anchor.enabled = true;
        }
        m_anchor.transform.localPosition=pos;
        // Line width is the background width minus the label's x offset minus a margin. For
        // example, a background of 600 with the label at x 20 gives 600 - 20 - 10 = 570.
        m_objContent.lineWidth = (int)( m_objContentBackground.transform.localScale.x - m_objContent.gameObject.transform.localPosition.x - 10 );
        m_objTitle.lineWidth = (int)( m_objContentTitleBackground.transform.localScale.x - m_objTitle.gameObject.transform.localPosition.x - 20 );
        m_objInputConentBox.size = new Vector3( m_objContentBackground.transform.localScale.x, m_objContentBackground.transform.localScale.y, m_objInputConentBox.size.z );
        // Centering the box at half its width puts its left edge on the object's origin, so it
        // spans rightward across the background.
        m_objInputConentBox.center = new Vector3( m_objInputConentBox.size.x / 2, m_objInputConentBox.center.y, m_objInputConentBox.center.z );
        m_objContentTitleBackground.transform.localScale = new Vector3( m_objContentBackground.transform.localScale.x, m_objContentTitleBackground.transform.localScale.y, m_objContentTitleBackground.transform.localScale.z );
        m_objInputTitleBox.size = new Vector3( m_objContentTitleBackground.transform.localScale.x - 10, m_objContentTitleBackground.transform.localScale.y, m_objInputConentBox.size.z );
        m_objInputTitleBox.center = new Vector3( m_objInputTitleBox.size.x / 2, m_objInputTitleBox.center.y, m_objInputTitleBox.center.z );
    }
    
    private BoxCollider m_objInputTitleBox;
    private BoxCollider m_objInputConentBox;
    void OnClickBack()
    {
        Destroy( this.gameObject );
        // In report mode CloseMenu is broadcast. Menu_Mail defines a CloseMenu that stores the
        // unread count and backs out of the mail screen.
        if ( UserData.Instance.ShowReport )
        {
            UISystem.Instance.BroadcastMessage( "CloseMenu" );
        }

    }

    string keyboardText = string.Empty;
    bool ifShowKeyboard = true; 
    void OnClickSend()
    {
        WWWForm con_form = new WWWForm();
        con_form.AddField( "Content", m_objInputContent.text );
        con_form.AddField( "Title", m_objInputTitle.text );

        HttpClient.Instance.Request( "ticket.php?do=SetTicket", con_form, OnAckSend );
        UISystem.Instance.ShowLoading( this.gameObject.transform.parent.gameObject );
    }
    void OnAckSend( Response res )
    {   
        UISystem.Instance.OnLoadOK( this.gameObject.transform.parent.gameObject );
        if ( res.NetError || !res.Success )
        {
            return;
        }
        UISystem.Instance.CreateMessageBox( "CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
        {
            Alpha_MsgBox mMsg = layer.GetComponent<Alpha_MsgBox>();
            mMsg.Init( "发送成功", "dialog_sclose" );
            
        } );
        this.OnClickBack();
    }
    
}
