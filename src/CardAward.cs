/*
 * Shows one reward card looked up by id in `CardDataBase`. It fills name, first-level attack and
 * HP, star count, cost and a race-specific background, then loads the card art asynchronously. The
 * stored id is used later by the click handler to open the card detail view.
 */
using UnityEngine;

public class CardAward : MonoBehaviour {

	public UISprite m_uisprCardBackground;
	public UITexture m_uitexCardTex;
	public UILabel m_labelAttack;
	public UILabel m_labelHP;
	public UILabel m_labName;
	public StarNumManager m_StarNumManager;
	public UILabel m_objCost;
	private string m_n32ID;

	public void Init(string id) {
		CardInfo cardInfo = Singleton<CardDataBase>.Instance.GetCardForID (id);
		// The id is stored before the null check, so a click still opens details even when the
		// lookup failed and the labels stay blank.
		m_n32ID = id;
		if (cardInfo == null) {
			return;
		}
		m_labName.text = cardInfo.CardName;
		// Index 0 of the attack and HP arrays is shown, i.e. the card's base values.
		m_labelAttack.text = cardInfo.AttackArray [0].ToString ();
		m_labelHP.text = cardInfo.HpArray [0].ToString ();
		m_StarNumManager.setStarNum (cardInfo.Star);
		setCardBackground (int.Parse (cardInfo.Race));
		m_objCost.text = cardInfo.Cost.ToString ();
		
		ResourceSystem.Load(Common.GetCardImgPath(cardInfo.CardId), delegate(UnityEngine.Object texture) {
			m_uitexCardTex.mainTexture = texture as Texture;
			// On a missing resource the texture becomes null and only a warning is logged.
			if (texture == null) {
				Debug.LogWarning ("lost res---: " + Common.GetCardImgPath (cardInfo.CardId));
			}
		});
	}

		void OnApplicationPause(bool pause) {
			DebugLog.Log ("OnApplicationPause = " + pause);
			if(pause)
				return;
		}

	/// <summary>
	/// Races 1 to 4 each pick a background sprite; any other value leaves the prefab's sprite
	/// unchanged.
	/// </summary>
	private void setCardBackground(int race) {
		switch(race){
		case 1:
			m_uisprCardBackground.spriteName = "cardbg_wangguo_m";
			break;
		case 2:
			m_uisprCardBackground.spriteName = "cardbg_senlin_m";
			break;
		case 3:
			m_uisprCardBackground.spriteName = "cardbg_manhuan_m";
			break;
		case 4:
			m_uisprCardBackground.spriteName = "cardbg_diyu_m";
			break;
		}
	}

	void OnClickCard() {
		// The details callback does nothing, so this view ignores any button pressed there.
		TiptopCardDetails.CreateBaseCardID(m_n32ID, null, null, OnCallback, false);
	}

	void OnCallback(string id, int btnid) {
		
	}
}
