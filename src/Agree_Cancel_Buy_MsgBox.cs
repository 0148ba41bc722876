/// <summary>
/// Three-button message box that sets its label's string ID and formats it only when parameters are
/// given. Any button closes the box, then reports the choice through the inherited callback: 0 for
/// cancel, 1 for confirm, 2 for recharge.
/// </summary>
public class
Agree_Cancel_Buy_MsgBox : MessageBox
{
    public StringIDLabel m_pobjLabel;
    public void Init(string stringID, string[] paramList)
    {
		//set value
        m_pobjLabel.stringID = stringID;

        if (paramList != null)
			m_pobjLabel.Format(paramList);
    }

    public void Init(string stringID)
    {
        Init(stringID, null);
    }
        
    void OnCancelButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
            m_pfunCallback(0);
    }

    void OnSureButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
            m_pfunCallback(1);
    }

    void OnClickReChargeButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);
        if (m_pfunCallback != null)
            m_pfunCallback(2);
    }
}
