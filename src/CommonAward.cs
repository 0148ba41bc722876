/*
 * One slot of the sign-in calendar grid. `Init` shows a currency icon for types "1" to "3". For
 * "4" and "5" it instantiates a `SmallCardAward` child built from the value. `ShowFlag` and
 * `SetAnimation` mark the slot as claimed or current; the calendar calls them after `Init`.
 */
using UnityEngine;

public class CommonAward : MonoBehaviour {
	public GameObject m_objFlag;
	public UISprite m_objGoods;
	public GameObject m_objSmallCardAwardPrefab;
	private bool m_bAnimation = false;
	private Vector3 m_Vec3FlagScale;
	private float m_fScale = 1.5f;

	/// <summary>
	/// Type "1" to "3" pick a currency icon, "4" and "5" both build a small card from value; two nulls
	/// mean an empty calendar slot.
	/// </summary>
	public void Init(string type, string value) {
		// Both null returns early. A non-null type outside "1" to "5" also shows nothing, because
		// no branch matches.
		if (type == null && value == null) {
			return;
		}
		if (type == "1") {
			m_objGoods.spriteName = "loginAutoGold";
			// Resizes the icon to its sprite's native pixel size, since the three icons may differ
			// in size.
			m_objGoods.MakePixelPerfect ();
			m_objGoods.gameObject.SetActive (true);
				} else if (type == "2") {
			m_objGoods.spriteName = "loginAutoCash";
			m_objGoods.MakePixelPerfect ();
			m_objGoods.gameObject.SetActive (true);
				} else if (type == "3") {
			m_objGoods.spriteName = "loginAutoTicket";
			m_objGoods.MakePixelPerfect ();
			m_objGoods.gameObject.SetActive (true);
		} else if (type == "4") {
			GameObject go = Instantiate(m_objSmallCardAwardPrefab) as GameObject;
			go.transform.parent = gameObject.transform;
			go.transform.localScale = Vector3.one;
			// z of -1 puts the card in front of the slot's own widgets.
			go.transform.localPosition = new Vector3(0, 0, -1f);
			go.GetComponent<SmallCardAward>().Init(value);
		} else if (type == "5") {
			GameObject go = Instantiate(m_objSmallCardAwardPrefab) as GameObject;
			go.transform.parent = gameObject.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, 0, -1f);
			go.GetComponent<SmallCardAward>().Init(value);
		}
	}

	public void ShowFlag() {
		m_objFlag.SetActive (true);
	}

	public void SetAnimation () {
		// Enabling the TweenScale starts the flag's scale tween, marking today's slot rather than
		// a claimed one.
		m_objFlag.SetActive (true);
		m_objFlag.GetComponent<TweenScale>().enabled = true;
	}
}
