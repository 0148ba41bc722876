/*
 * One VIP tier tile: Init fills its sprites and text from the tier and deposit, and a click makes
 * that tier current and opens the detail view.
 */
using UnityEngine;

public class VipItemView : MonoBehaviour {

    public UISprite m_VipLevel;
    public UISprite m_VipIcon;
    public StringIDLabel m_VipInfo;

    private int m_n32Vip = 0;

    public void Init(int vip , int deposit)
    {
        m_n32Vip = vip;
        m_VipIcon.spriteName = "section" + vip;
        m_VipLevel.spriteName = "vip_Special_V" + vip;
        m_VipInfo.Format(deposit.ToString(), vip.ToString());
    }
    
    void OnClick()
    {
        VipMainView.Vip = m_n32Vip;
        UISystem.Instance.BroadcastMessage ("ShowVipDetailView");
    }
}
