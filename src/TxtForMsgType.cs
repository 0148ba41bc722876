/*
 * Picks the card and rune string IDs for a header label from m_nType: 0 for strengthening, 1 for
 * selling, 2 for a strengthening result. OnMsgType then applies one of them to the StringIDLabel
 * on the same object.
 */
using UnityEngine;

/// <summary>
/// 根据消息主题 进行文字的设置
/// </summary>
public class TxtForMsgType : MonoBehaviour
{
    /// <summary>
    /// 0强化 1出售 2强化结果
    /// </summary>
    public int m_nType = 0;
    private string m_strIDCard = "选择材料卡牌";
    private string m_strIDRune = "选择材料符文";

    private void Awake()
    {
        // Any other m_nType keeps the material-selection IDs set in the field initializers.
        switch (m_nType)
        {
            case 0:
                m_strIDCard = "选择强化卡牌";
                m_strIDRune = "选择强化符文";
                break;
            case 1:
                m_strIDCard = "选择材料卡牌";
                m_strIDRune = "选择材料符文";
                break;
            case 2:
                m_strIDCard = "卡牌";
                m_strIDRune = "符文";
                break;
        }
    }
    private void OnMsgType(int id)
    {
        StringIDLabel sTypeLabel = this.gameObject.GetComponent<StringIDLabel>();
        // Only 0 selects the card ID; every other id, negative ones included, selects the rune ID.
        if (id == 0)
        {
            sTypeLabel.stringID = m_strIDCard;
        }
        else
        {
            sTypeLabel.stringID = m_strIDRune;
        }
    }
}
