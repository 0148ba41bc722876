using UnityEngine;

/// <summary>
/// A story or tutorial dialog: the speaker's portrait and name on its side, and the text (the
/// dialogue's own, else the text of its string id, if any). A tap calls back 1. A tutorial step
/// locks the controls when it ends (GuideSystem.Step.Stop); the next step's dialog, once shown,
/// takes taps again.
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
        m_pobjContent.text = !string.IsNullOrEmpty(dialog.content) ? dialog.content : dialog.strId != null ? LanguageSystem.Instance.IDTable.GetUIString(dialog.strId) : "";
        UISystem.Instance.EnableControl(true);
    }

    void OnClick()
    {
        if (m_pfunCallback != null)
        {
            m_pfunCallback(1);
        }
    }
}
