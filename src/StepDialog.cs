using UnityEngine;

/// <summary>
/// A story or tutorial dialog: the speaker's portrait and name on its side, and the text (the
/// dialogue's own, else the text of its string id). A tap calls back 1.
/// </summary>
public class StepDialog : MessageBox
{
    public GameObject m_pobjLeft;
    public UISprite m_pobjLeftPerson;
    public UILabel m_pobjLeftName;
    public GameObject m_pobjRight;
    public UISprite m_pobjRightPerson;
    public UILabel m_pobjRightName;
    public UILabel m_pobjContent;

    public void Init(Dialogue dialog)
    {
        bool left = !string.IsNullOrEmpty(dialog.leftName) || !string.IsNullOrEmpty(dialog.leftPerson);
        m_pobjLeft.SetActive(left);
        m_pobjRight.SetActive(!left);
        m_pobjLeftPerson.spriteName = dialog.leftPerson;
        m_pobjLeftName.text = dialog.leftName;
        m_pobjRightPerson.spriteName = dialog.rightPerson;
        m_pobjRightName.text = dialog.rightName;
        m_pobjContent.text = !string.IsNullOrEmpty(dialog.content) ? dialog.content : LanguageSystem.Instance.IDTable.GetUIString(dialog.strId);
    }

    void OnClick()
    {
        if (m_pfunCallback != null)
        {
            m_pfunCallback(1);
        }
    }
}
