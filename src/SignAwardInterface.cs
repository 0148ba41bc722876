/*
 * Monthly sign-in panel. `OnLoad` requests "SigninAwardinfo" and sets the seven-day button's
 * effect from `SevenInterface.m_isEffect`. `OnAckGetSignAward` then builds one `AwardInfo` row per
 * entry and a large `CardAward` from the last entry's award value. On top of that it opens a
 * `UserSignAwardInterface` calendar with source "Activity". The click handlers close this layer
 * and open sibling activity layers.
 */
using UnityEngine;

public class SignAwardInterface : MonoBehaviour {
	public GameObject m_objCardAwardPrefab;
	public GameObject m_objCard;
	public UISprite m_objbackground_button_signAward;
	public GameObject m_objUserSignAwardInterfacePrefab;
	public GameObject m_objAwardInfoPrefab;
	public UIGrid m_objGrid;
	private GameObject[] m_objAwardsInfo;
	private GameObject m_objCardAward;
	private GameObject m_sevenEffect;

	private void OnLoad(UISystem.LoadOperation op){
		op.bInLoading = true;
		HttpClient.Instance.Request ("activity.php?do=SigninAwardinfo", null, new HttpClient.OnResponse (OnAckGetSignAward));
		UISystem.Instance.ShowLoading (gameObject);

		if(SevenInterface.m_isEffect == true) {
			// The effect object is found once by its hierarchy path and cached for later loads.
			if(m_sevenEffect == null) {
				m_sevenEffect = transform.FindChild("Anchor_left/button_Seven/ButtonEffect").gameObject;
			}
			m_sevenEffect.SetActive(true);
		} else {
			if(m_sevenEffect == null) {
				m_sevenEffect = transform.FindChild("Anchor_left/button_Seven/ButtonEffect").gameObject;
			}
			m_sevenEffect.SetActive(false);
		}
	}

	private void OnAckGetSignAward(Response res) {
		UISystem.Instance.OnLoadOK(gameObject);

		if (res.NetError || !res.Success) {
			UISystem.Instance.Backward(gameObject);
			return;
		}
		int i = 0;
		
		
		m_objAwardsInfo = new GameObject[res.Data.Count];
		
		for (; i < res.Data.Count; i++) {
			m_objAwardsInfo [i] = Instantiate (m_objAwardInfoPrefab) as GameObject;
			// Names are the login count zero-padded to three digits (7 becomes "007"), so name
			// order matches login order even past 9.
			m_objAwardsInfo [i].name = int.Parse (res.Data [i] ["LoginTimes"].ToString ()).ToString ("000");
			m_objAwardsInfo [i].transform.parent = m_objGrid.transform;
			m_objAwardsInfo [i].transform.localPosition = new Vector3 (0, 0, -1);
			m_objAwardsInfo [i].transform.localScale = Vector3.one;
			m_objAwardsInfo [i].GetComponent<AwardInfo>().Init (res.Data[i], i);
		}
		// show card
		m_objGrid.Reposition ();
		m_objCardAward = Instantiate (m_objCardAwardPrefab) as GameObject;
		m_objCardAward.transform.parent = m_objCard.transform;
		m_objCardAward.transform.localPosition = new Vector3 (0, 0, -1);
		m_objCardAward.transform.localScale = Vector3.one;
		
		
		CardAward cardAward = m_objCardAward.GetComponent<CardAward> ();
		// After the loop i equals the entry count, so i - 1 is the last entry; its AwardValue is
		// used as the card id.
		cardAward.Init (res.Data [i - 1] ["AwardValue"].ToString ());
		
		//show the sign interface
		GameObject go = Instantiate (m_objUserSignAwardInterfacePrefab) as GameObject;
		go.transform.parent = gameObject.transform;
		go.transform.localScale = Vector3.one;
		// z of -20 places the calendar popup in front of the panel's own widgets.
		go.transform.localPosition = new Vector3 (0, 0, -20f);
		go.GetComponent<UserSignAwardInterface> ().Init(res.Data, "Activity");
	}

	private void OnClickSignAward() {

	}

	private void OnClickActivity() {
		UISystem.Instance.Backward (gameObject);
		UISystem.Instance.CreateLayer ("Activity/ActivityInterfaceEx", (GameObject layer) => {
			layer.GetComponent<ActivityInterface>().Enter(0);
		});
	}

	private void OnClickBuy() {
		UISystem.Instance.Backward (gameObject);
		UserData.Instance.ShowMenuVip = 2;
		UISystem.Instance.CreateLayer("Store/NewRecharge");
	}

	private void OnClickClose() {
		UISystem.Instance.Backward (gameObject);
	}

	private void OnClickSeven() {
		UISystem.Instance.Backward (gameObject);
		UISystem.Instance.CreateLayer ("Activity/SevenInterface");
	}

	private void OnClickSoftBlog() {
		UISystem.Instance.Backward (gameObject);
		UISystem.Instance.CreateLayer ("Activity/ActionAwardInterfaceEx");
	}
}
