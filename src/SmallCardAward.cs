/*
 * Small card thumbnail used inside calendar slots. `Init` looks up the card by id, shows its star
 * count and loads its head texture asynchronously.
 */
using UnityEngine;

public class SmallCardAward : MonoBehaviour {

	public GameObject m_objCardHead;
	public GameObject m_objCardHeadMsg;	
	public UITexture m_uitexCardTex;
	public StarNumManager m_StarNumManager;

	private string m_strID;

	public void Init(string id) {
		// The lookup result is used without a null check, so the id must exist in the card
		// database.
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID (id);
		m_StarNumManager.setStarNum (cardInfo.Star);
		m_StarNumManager.gameObject.SetActive (true);
		ResourceSystem.Load(Common.GetCardHeadPath(cardInfo.CardId), delegate(UnityEngine.Object texture) {
			m_uitexCardTex.mainTexture = texture as Texture;
			// The texture widget is turned on even when loading fails; only a warning records the
			// missing resource.
			m_uitexCardTex.gameObject.SetActive (true);
			if (texture == null) {
				DebugLog.LogWarning ("lost res---: " + Common.GetCardHeadPath (cardInfo.CardId));
			}
		});
	}
		void OnApplicationPause(bool pause) {
			DebugLog.Log ("OnApplicationPause = " + pause);
			if(pause)
				return;
		}	
}
