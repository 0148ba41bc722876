/*
 * Sends a mail to the legion from a title field and a message field. The send goes out only when
 * both are non-empty. The reply shows a success box and clears both fields. After a failed reply
 * the fields are left as they were. Like the creation screen, it raises itself while its second
 * input has focus.
 */
using UnityEngine;
public class LegionApplyInterface : MonoBehaviour
{
    private string m_strTitle = string.Empty;
    private string m_strMessage = string.Empty;

    public GameObject m_objTitle;
    public GameObject m_objMessage;

    private string m_strSelectUdid;
    private GameObject m_objSelectLegionApply;
    private GameObject[] m_objApplys;

    private GameObject m_objTabControl;

    string keyboardText = string.Empty;
    bool ifShowKeyboard = true;
    public UIInput m_pobjInput;

    #region new为可隐藏

    public UIInput m_pobjInput2;
    public GameObject tabach;
    public UIAnchor[] anchors;

    void Start()
    {
        tabach = GameObject.Find("LeftAnchormain");
    }

    /// <summary>
    /// Every frame the panel's y is set to 240 while the input has focus and to 0 otherwise, and
    /// the left anchor is shown or hidden to match.
    /// </summary>
    void Update()
    {
        Vector3 position = transform.localPosition;
        if (m_pobjInput2.selected)
        {
            position.y = 240;
            tabach.SetActive(false);
        }
        else
        {
            position.y = 0;
            tabach.SetActive(true);
        }
        transform.localPosition = position;
    }
    #endregion

    /// <summary>
    /// Keeps the tab object that OnClickBack returns to.
    /// </summary>
    public void Init(GameObject tabControl)
    {
        m_objTabControl = tabControl;
    }
    /// <summary>
    /// Reads both labels at click time. If either is empty, the "mailInfoTxt" box is shown and
    /// nothing is sent.
    /// </summary>
    void OnAckApplyLegion()
    {
        UILabel label_title = m_objTitle.GetComponent<UILabel>();
        m_strTitle = label_title.text;
        UILabel label_message = m_objMessage.GetComponent<UILabel>();
        m_strMessage = label_message.text;

        if (m_strTitle == string.Empty || m_strMessage == string.Empty)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                delegate(GameObject layer)
                {
                    Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                    messageBox.Init("mailInfoTxt", "dialog_sclose");
                }
            );
            return;
        }
        WWWForm form = new WWWForm();
        form.AddField("Title", m_strTitle);
        form.AddField("Content", m_strMessage);
        HttpClient.Instance.Request("legion.php?do=SendMail", form, sendLegionEmailSuccess);
        UISystem.Instance.ShowLoading(gameObject);
    }

    /// <summary>
    /// On failure it logs and returns early, skipping the clearing below, so the typed title and
    /// message can be sent again.
    /// </summary>
    public void sendLegionEmailSuccess(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (res.NetError || res.Success == false)
        {
            DebugLog.Log("agree friend apply failure");
            return;
        }
        else
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
                delegate(GameObject layer)
                {
                    Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                    messageBox.Init("legionEmailSendSuccess", "dialog_sclose");
                }
            );
        }

        // Both the labels and the cached strings are reset so that a later send has to be typed
        // afresh.
        UILabel label_title = m_objTitle.GetComponent<UILabel>();
        label_title.text = string.Empty;
        m_strTitle = string.Empty;
        UILabel label_message = m_objMessage.GetComponent<UILabel>();
        label_message.text = string.Empty;
        m_strMessage = string.Empty;
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(m_objTabControl);
    }

    void OnClickAgree()
    {

    }

    void OnAckAgree(Response res)
    {

    }
    void OnClickReject()
    {

    }
    void OnAckDelete(Response res)
    {

    }
}
