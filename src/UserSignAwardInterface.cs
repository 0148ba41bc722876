/*
 * Twenty-slot sign-in calendar shown as a message box. `Init` can first show a one-time
 * advertisement image fetched by URL. It places one `CommonAward` per data entry at the slot given
 * by its "LoginTimes", fills the remaining slots with empty awards, then flags past days and
 * animates today. `OnClick` dismisses the box in a way that depends on how it was opened.
 */
using UnityEngine;
using Connector;

public class UserSignAwardInterface : MessageBox {
	
	public GameObject m_objGrid;
	public GameObject m_objCommonAwardPrefab;
	public UILabel m_objMonth;
	public GameObject m_AD;
	public GameObject m_ADBtn;
	
	private GameObject[] m_objAwards;
	private string m_strSource = string.Empty;

	//source Auto Activity
	public void Init(LitJson.JsonData data, string source) {
		if (m_AD)
		{
			m_AD.gameObject.SetActive(false);
			m_ADBtn.gameObject.SetActive(false);
			// `UserData.ShowAD` is cleared before the ad is shown, so later calls skip the ad
			// unless that flag is set true again.
			if (UserData.Instance.Info.showAD == 1 && UserData.Instance.ShowAD)
			{
				UserData.Instance.ShowAD = false;
				m_AD.gameObject.SetActive(true);
				m_ADBtn.gameObject.SetActive(true);
				HttpClient.Instance.RequestUrl(UserData.Instance.Info.showADImg, delegate(WWW www) {
					if (www.texture != null)
					{
						m_AD.GetComponent<UITexture>().mainTexture = www.texture;
						
					}
				});
			}
		}
		m_strSource = source;
		m_objMonth.text = System.DateTime.Now.Month.ToString ();
		int i = 0;
		m_objAwards = new GameObject [20];
		for (; i < data.Count; i++) {
			// "LoginTimes" is 1-based; slot j = LoginTimes - 1.
			int  j = int.Parse (data [i] ["LoginTimes"].ToString ()) - 1;
			m_objAwards [j] = Instantiate (m_objCommonAwardPrefab) as GameObject;
			m_objAwards[j].transform.parent = m_objGrid.transform;
			// Five columns 116 apart and rows 118 down: LoginTimes 7 gives j 6, column 1, row 1,
			// at (116, -118).
			m_objAwards[j].transform.localPosition = new Vector3(j%5 * 116, j/5*-118, -1);
			m_objAwards[j].transform.localScale = Vector3.one;
			m_objAwards[j].GetComponent<CommonAward>().Init(data[i]["AwardType"].ToString(), data[i]["AwardValue"].ToString());
		}
		i = 0;
		// Every slot left null gets an empty award, so all 20 entries exist before flags are set.
		for (; i < m_objAwards.Length; i++) {
			if(m_objAwards[i] == null){
				m_objAwards [i] = Instantiate(m_objCommonAwardPrefab) as GameObject;
				m_objAwards[i].transform.parent = m_objGrid.transform;
				m_objAwards[i].transform.localPosition = new Vector3(i%5 * 116, i/5*-118, -1);
				m_objAwards[i].transform.localScale = Vector3.one;
				m_objAwards[i].GetComponent<CommonAward>().Init(null, null);
			}
		}
		if (UserData.Instance.Info != null) {
			if (UserData.Instance.Info.LoginTimes > 20) {
				i = 0;
				for (; i < 20; i++) {
					m_objAwards[i].GetComponent<CommonAward>().ShowFlag();
				}
			} else {
				i = 0;
				// LoginTimes 5 flags slots 0 to 3 and animates slot 4; LoginTimes 0 or less
				// touches nothing.
				for (; i < UserData.Instance.Info.LoginTimes -1 ; i++) {
					m_objAwards[i].GetComponent<CommonAward>().ShowFlag();
				}
				if(UserData.Instance.Info.LoginTimes >= 1)
				{
				    m_objAwards[UserData.Instance.Info.LoginTimes-1].GetComponent<CommonAward>().SetAnimation();
				}
			}
		}
	}
	


		
	void OnClick() {
		// "Auto" goes through UISystem's message box teardown, "Activity" destroys the object
		// directly, and any other source leaves the box open.
		if (m_strSource == "Auto") {
			UISystem.Instance.DestroyMessageBox(gameObject);
		} else if(m_strSource == "Activity")
		Destroy (gameObject);
	}
	
	private void showADInfo()
	{
		Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
		if (m_AD) {
			m_AD.gameObject.SetActive(false);
			m_ADBtn.gameObject.SetActive(false);
		}
		//open web
		Application.OpenURL(UserData.Instance.Info.showADUrl);
	}
	
	private void OnCloseAD()
	{
		if (m_AD) {
			m_AD.gameObject.SetActive(false);
			m_ADBtn.gameObject.SetActive(false);
		}
	}
}
