using UnityEngine;
using LitJson;

/// <summary>
/// One pending salary reward of AwardInterface: the icon of its currency and its amount.
/// </summary>
public class AwardPrefab : MonoBehaviour
{
    public UISprite m_objSpriteIcon;
    public UILabel m_labelValue;

    /// <summary>AwardType "1" coins, "2" gems (cash), "3" tickets; AwardValue the amount.</summary>
    public void Init(JsonData data)
    {
        switch (data["AwardType"].ToString())
        {
            case "1":
                m_objSpriteIcon.spriteName = "coin";
                break;
            case "2":
                m_objSpriteIcon.spriteName = "crash";
                break;
            case "3":
                m_objSpriteIcon.spriteName = "ticket";
                break;
        }
        m_labelValue.text = "x" + data["AwardValue"].ToString();
    }
}
