using UnityEngine;

public class VipItemView : MonoBehaviour {

    public UISprite m_VipLevel;
    public UISprite m_VipIcon;
    public StringIDLabel m_VipInfo;

    private int v = 0;

    public void Init(int vip , int deposit)
    {
        v = vip;
        m_VipIcon.spriteName = "section" + vip;
        m_VipLevel.spriteName = "vip_Special_V" + vip;
        m_VipInfo.Format(deposit.ToString(), vip.ToString());
    }
    
    void OnClick()
    {
        // Stores the chosen level in shared static state, which the detail view reads when it
        // opens.
        VipMainView.Vip = v;
        UISystem.Instance.BroadcastMessage ("ShowVipDetailView");
    }
}
