using UnityEngine;

/// <summary>
/// The rename box of the deck screen (a child of UICardGroup): the new name of the shown group is
/// kept in PlayerPrefs under the group's id, where UICardGroup reads it.
/// </summary>
public class ChangeCardGroupName : MonoBehaviour
{
    public UIInput m_Input;

    private string m_strGroupId;

    public void Init()
    {
        m_strGroupId = transform.parent.GetComponent<UICardGroup>().NowGroupId;
        m_Input.text = PlayerPrefs.HasKey(m_strGroupId) ? PlayerPrefs.GetString(m_strGroupId) : string.Empty;
    }

    void OnClickSure()
    {
        string name = m_Input.text.Trim();
        if (name.Length == 0)
        {
            return;
        }
        PlayerPrefs.SetString(m_strGroupId, name);
        PlayerPrefs.Save();
        SendMessageUpwards("UICardGroupChangeName", null, SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }

    void OnClickCancel()
    {
        Destroy(gameObject);
    }
}
