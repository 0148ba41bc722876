/*
 * Welfare reward panel. `OnLoad` or `ReLoad` requests "GetWelfare". `OnAckGetSignAward` then
 * splits the "TimeWelfare" and "LoginWelfare" arrays into claimed and unclaimed entries and merges
 * them into one display order. It builds an `ActionAwardInfoEx` row per entry under the grid. Rows
 * receive this panel so they can call `ReLoad` after a change. The static `m_isEffect` is set
 * whenever an entry has "Get" equal to "1"; `SignAwardInterface` reads it to light its button
 * effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class SevenInterface : MonoBehaviour {
	public GameObject m_objCard;
	public UISprite m_objbackground_button_signAward;
	public GameObject m_objAwardInfoPrefab;
	public UIGrid m_objGrid;
	private GameObject[] m_objAwardsInfo;

	private bool m_isTimeOne;
	private bool m_isLoginOne;


	private GameObject m_objCardAward;
	/// <summary>
	/// Static so other panels can read it without an instance; the shown code only ever assigns it
	/// true.
	/// </summary>
	public static bool m_isEffect = false; 


	private void OnLoad(UISystem.LoadOperation op){
		// Marks the layer load as pending. `OnAckGetSignAward` calls `OnLoadOK` when the response
		// arrives, whether it succeeded or not.
		op.bInLoading = true;
		HttpClient.Instance.Request ("shop.php?do=GetWelfare", null, new HttpClient.OnResponse (OnAckGetSignAward));
		UISystem.Instance.ShowLoading (gameObject);
	}


	public void ReLoad(){
		// Unity defers Destroy to the end of the frame, so childCount stays fixed and index-based
		// iteration visits every old row.
		for (int i = 0; i < m_objGrid.transform.childCount; i++) {
			Destroy(m_objGrid.transform.GetChild(i).gameObject);
		}
		HttpClient.Instance.Request ("shop.php?do=GetWelfare", null, new HttpClient.OnResponse (OnAckGetSignAward));
		UISystem.Instance.ShowLoading (gameObject);
	}


	private void OnAckGetSignAward(Response res){
		UISystem.Instance.OnLoadOK(gameObject);
		// On network or server failure the panel closes itself instead of showing an empty grid.
		if (res.NetError || !res.Success) {
			UISystem.Instance.Backward(gameObject);
			return;
		}



		m_isTimeOne = false;

		DebugLog.Log ("11111======"+res.Data.ToJson());
		List<JsonData> datas = new List<JsonData>();
		List<JsonData> timeClaimed = new List<JsonData>();
		List<JsonData> timeUnclaimed = new List<JsonData>();
		List<JsonData> loginClaimed = new List<JsonData>();
		List<JsonData> loginUnclaimed = new List<JsonData>();

		bool hastimenotget = false;
		bool haslogonnotget = false;

		int i = 0;
		m_objAwardsInfo = new GameObject[res.Data ["TimeWelfare"].Count];
		for (; i < res.Data ["TimeWelfare"].Count; i++) {
			// Each entry is tagged with its source array name so rows from the merged list can
			// still tell which kind they are.
			res.Data ["TimeWelfare"] [i]["type"] = "TimeWelfare";
			if(res.Data ["TimeWelfare"] [i] != null){
				if(res.Data ["TimeWelfare"] [i].Contains("Get")) {
					// "Get" equal to "2" counts as claimed. Any other value, or no "Get" at all,
					// counts as unclaimed, and "1" also sets the effect flag.
					if(res.Data ["TimeWelfare"] [i]["Get"].ToString() == "2") {
						timeClaimed.Add(res.Data ["TimeWelfare"] [i]);
					} else {
						if(res.Data ["TimeWelfare"] [i]["Get"].ToString() == "1") {
							m_isEffect = true;
						}
						timeUnclaimed.Add (res.Data ["TimeWelfare"] [i]);
					}
				} else {
					timeUnclaimed.Add (res.Data ["TimeWelfare"] [i]);
				}
			}
		}


		i = 0;
		m_objAwardsInfo = new GameObject[res.Data ["LoginWelfare"].Count];
		for (; i < res.Data ["LoginWelfare"].Count; i++) {
			res.Data ["LoginWelfare"] [i]["type"] = "LoginWelfare";
			if(res.Data ["LoginWelfare"] [i] != null){
				if(res.Data ["LoginWelfare"] [i].Contains("Get")) {
					if(res.Data ["LoginWelfare"] [i]["Get"].ToString() == "2") {
						loginClaimed.Add(res.Data ["LoginWelfare"] [i]);
					} else {
						if(res.Data ["LoginWelfare"] [i]["Get"].ToString() == "1") {
							m_isEffect = true;
						}
						loginUnclaimed.Add (res.Data ["LoginWelfare"] [i]);
					}
				} else {
					loginUnclaimed.Add (res.Data ["LoginWelfare"] [i]);
				}
			}
		}


		i = 0;


		// These flags are true when the list of unclaimed items is empty.
		bool timeAllClaimed = false;
		bool loginAllClaimed = false;
		// The four branches below cover every combination of these two flags, so datas is always
		// filled exactly once.
		if(timeUnclaimed.Count == 0) {
			timeAllClaimed = true;
		}
		if(loginUnclaimed.Count == 0) {
			loginAllClaimed = true;
		}
		
		// Only login rewards remain: unclaimed login entries first, then all claimed entries, time
		// before login.
		if(timeAllClaimed == true && loginAllClaimed == false) {
			datas.Add(loginUnclaimed[0]);
			for(int j = 1; j < loginUnclaimed.Count; j++) {
				datas.Add(loginUnclaimed[j]);
			}
			for(int j = 0; j < timeClaimed.Count; j++) {
				datas.Add(timeClaimed[j]);
			}
			for(int j = 0; j < loginClaimed.Count; j++) {
				datas.Add(loginClaimed[j]);
			}
		} else if(timeAllClaimed == false && loginAllClaimed == true) {
			datas.Add(timeUnclaimed[0]);
			for(int j = 1; j < timeUnclaimed.Count; j++) {
				datas.Add(timeUnclaimed[j]);
			}
			for(int j = 0; j < timeClaimed.Count; j++) {
				datas.Add(timeClaimed[j]);
			}
			for(int j = 0; j < loginClaimed.Count; j++) {
				datas.Add(loginClaimed[j]);
			}
		} else if(timeAllClaimed == false && loginAllClaimed == false) {
			// Both remain: the first unclaimed of each kind leads, then the rest. With time [T1,
			// T2] and login [L1, L2] unclaimed, the order is T1, L1, T2, L2, then claimed time and
			// claimed login.
			datas.Add(timeUnclaimed[0]);
			datas.Add(loginUnclaimed[0]);
			for(int j = 1; j < timeUnclaimed.Count; j++) {
				datas.Add(timeUnclaimed[j]);
			}
			for(int j = 1; j < loginUnclaimed.Count; j++) {
				datas.Add(loginUnclaimed[j]);
			}
			for(int j = 0; j < timeClaimed.Count; j++) {
				datas.Add(timeClaimed[j]);
			}
			for(int j = 0; j < loginClaimed.Count; j++) {
				datas.Add(loginClaimed[j]);
			}
		} else if(timeAllClaimed == true && loginAllClaimed == true) {
			for(int j = 0; j < timeClaimed.Count; j++) {
				datas.Add(timeClaimed[j]);
			}
			for(int j = 0; j < loginClaimed.Count; j++) {
				datas.Add(loginClaimed[j]);
			}
		}


		i = 0;
		m_objAwardsInfo = new GameObject[datas.Count];
		
		for (; i < datas.Count; i++) {
			m_objAwardsInfo [i] = Instantiate (m_objAwardInfoPrefab) as GameObject;
			// Rows are named by their position in the merged list.
			m_objAwardsInfo [i].name = i.ToString ();
			m_objAwardsInfo [i].transform.parent = m_objGrid.transform;
			m_objAwardsInfo [i].transform.localPosition = new Vector3 (0, 0, -1);
			m_objAwardsInfo [i].transform.localScale = Vector3.one;
			int get = 0;
			// A missing "Get" is passed to the row as 0.
			if(datas[i].Contains("Get") == false)
				get = 0;
			else get = int.Parse(datas[i]["Get"].ToString());
			m_objAwardsInfo [i].GetComponent<ActionAwardInfoEx>().Init (datas[i], i, datas[i]["type"].ToString(), get, this);
		}
		// Reposition lays out the newly parented rows in the grid.
		m_objGrid.Reposition ();
	}
	/// <summary>
	/// Like the other navigation handlers, it closes this panel with Backward before opening the
	/// next layer.
	/// </summary>
	private void OnClickSignAward() {
		UISystem.Instance.Backward(gameObject);
		Debug.Log ("OnClickSignAward");
		UISystem.Instance.CreateLayer("Activity/SignAwardInterfaceEx");
	}

	private void OnClickActivity() {
		UISystem.Instance.Backward (gameObject);
		UISystem.Instance.CreateLayer ("Activity/ActivityInterfaceEx", (GameObject layer) => {
			layer.GetComponent<ActivityInterface>().Enter(0);
		});
	}

	private void OnClickBuy() {
		UISystem.Instance.Backward (gameObject);
		// Presumably tells the recharge layer which VIP tab to open; it is set before the layer is
		// created.
		UserData.Instance.ShowMenuVip = 2;
		UISystem.Instance.CreateLayer("Store/NewRecharge");
	}

	private void OnClickClose() {
		UISystem.Instance.Backward (gameObject);
	}

	private void OnClickSoftBlog() {
		UISystem.Instance.Backward (gameObject);
		UISystem.Instance.CreateLayer ("Activity/ActionAwardInterfaceEx", null);
	}

	private void OnClickSeven() {
		
	}
}
