/*
 * Confirms leaving the legion. Start picks the prompt by duty: for Duty 1 the confirm button stays
 * hidden behind a five-second countdown, and otherwise it shows at once. OnClickSave posts the
 * exit. A successful reply refreshes legion data, switches the legion tab back to the list with
 * only the create button shown, and destroys this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ClientCommon;

public class MemberExitInterface : MonoBehaviour {
	
	private GameObject m_objMyLegionInterface;
	private GameObject m_objTabControl;
	public GameObject ClimeButton;
	public StringIDLabel UpInfo;
	public StringIDLabel lefttime;
	

	public void Init(GameObject parent, GameObject control ) {
		m_objMyLegionInterface = parent;
		m_objTabControl = control;				
	}
	
	IEnumerator LeftCount()
    {
        // Shows 5, 4, 3, 2, 1 in the $0 placeholder, one second each. The button appears only
        // after the fifth wait.
        int time = 5;
        while(time > 0)
        {
            lefttime.stringID = "解散军团提示$0";
            lefttime.Format(new string[]{" "+ time+" "});
            yield return new WaitForSeconds(1);
            time--;
        }
        ClimeButton.SetActive(true);
        lefttime.gameObject.SetActive(false);
    }

    // Use this for initialization
	void Start () {
		if(UserData.Instance.Legion.Duty == 1){
			UpInfo.stringID = "LegionHeadExitTip";
			ClimeButton.SetActive(false);
			lefttime.gameObject.SetActive(true);
			StartCoroutine(LeftCount());

		}else{
		 	ClimeButton.SetActive(true);
		 	lefttime.gameObject.SetActive(false);
			UpInfo.stringID = "exitLegionTip";
		   }
		
	}
	
	private void OnClickSave() {		
		HttpClient.Instance.Request("legion.php?do=Exit", null,OnAckExit);		
		
		UISystem.Instance.ShowLoading(m_objTabControl);		
	}
	private void OnAckExit(Response res) {
		UISystem.Instance.OnLoadOK(m_objTabControl);
		// On failure the panel stays open and the legion tab is left unchanged.
		if(res.NetError || !res.Success)
			return;
        
        UserData.Instance.RequestLegion();
		// Needs an active object named LegionTab in the scene.
		LegionTabControl legionTab = GameObject.Find("LegionTab").GetComponent<LegionTabControl>();
		legionTab.OnList();
		legionTab.m_objLegionCreatButton.SetActive(true);
		legionTab.m_objMyLegionButton. SetActive (false);
		legionTab.m_objLegionMemberButton.SetActive (false);
		legionTab.m_objApplyButton.SetActive (false);
		legionTab.m_objTechButton.SetActive (false);
		

		 OnClickBack();
	}
	
	private void OnClickBack() {
		
		
		Destroy(gameObject);
	}
	
}
