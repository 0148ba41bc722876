/*
 * Shows one card's head image and name, and opens its details on click. SetCard looks up the id
 * and, only when the card is found, stores the id and level and loads the image through a load
 * callback. OnClick uses the stored id: princess-race cards get fixed detail arguments, and other
 * cards get the stored level.
 */
using UnityEngine;

public class FeebleCard : MonoBehaviour {
    public UITexture m_texImg;
    public UILabel m_labelName;
    string m_strID;
    int m_n32Level;
    public void SetCard(string id, int level) {
        CardInfo ci = Singleton<CardDataBase>.Instance.GetCardForID(id);
        if (ci != null) {
            m_strID = id;
            m_n32Level = level;
            ResourceSystem.Load(Common.GetCardHeadPath(ci.CardId), delegate(Object asset) {
                m_texImg.mainTexture = asset as Texture;
            });
            m_labelName.text = ci.CardName;
        }
    }

    void OnApplicationPause(bool pause) {
        DebugLog.Log("OnApplicationPause = " + pause);
        if(pause){
            return;
        }
    }

    void OnClick() {
        // An id that was not found leaves m_strID unset, so clicks on that card do nothing.
        if (!string.IsNullOrEmpty(m_strID)) {
            
            CardInfo ci = Singleton<CardDataBase>.Instance.GetCardForID(m_strID);
            if(int.Parse(ci.Race) == (int)EffectState.ET_Princess)
            {
                TiptopCardDetails.CreateBaseCardID(m_strID, 15, 0, 5, 0, 0);
            }else{

                TiptopCardDetails.CreateBaseCardID(m_strID, m_n32Level, 0, null, null, null, false);
            }
            
        }
    }
}
