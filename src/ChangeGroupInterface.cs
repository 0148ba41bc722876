/*
 * Lets the player move the legion to another of four forces, at a price the server supplies. Init
 * asks for the price, reads the current force from cached legion data and places a badge for each
 * other force. It must run before a save, since OnAckEmblem uses the legion panel reference it
 * stores. ChangeBadge tracks the selection and OnClickSave posts the chosen force. A successful
 * reply updates the legion panel's frame, refreshes legion data and closes this panel.
 */
using UnityEngine;
using ClientCommon;
using DashFire;

public class ChangeGroupInterface : MonoBehaviour {

	public GameObject m_objGrids;
	public GameObject m_objBadgePrefab;
	private GameObject m_objMyLegionInterface;
	private GameObject m_objTabControl;
	private GameObject m_objSelect;
	public UILabel pricesp;
	public bool isset = false;	

	// Use this for initialization
	public void Init(GameObject parent, GameObject control ) 
	{
		// The price label is filled only when this reply succeeds. A failed reply leaves the label
		// as it was.
		HttpClient.Instance.Request("legion.php?do=GetSetting",null,(response)=>{
			UISystem.Instance.OnLoadOK(gameObject);
			if( response.NetError || !response.Success){
				return;
			}
			pricesp.text = response.Data["change_country_cash"].ToString();
		});			
		UserData.Instance.RequestLegion();
		string mylegionForce = UserData.Instance.Legions.m_pobjData["MyLegion"]["Force"].ToString();
		int posX = -140;
		for(var i = 1;i <= 4; i++)
		{
			// The current force is skipped and posX moves on only for placed badges: with force 2,
			// forces 1, 3 and 4 sit at -140, 0 and 140.
			if(mylegionForce == i.ToString())
				continue;
				
			GameObject objPrefab = Instantiate(m_objBadgePrefab) as GameObject;
			objPrefab.transform.parent = m_objGrids.transform;
			objPrefab.transform.localPosition = new Vector3(posX, 0, -1);
			objPrefab.transform.localScale = new Vector3(1.3f, 1.3f, 0);
			posX += 140;
			
			BadgePrefab badge = objPrefab.GetComponent<BadgePrefab>();
			UISprite objPicSprite = badge.m_objPic.GetComponent<UISprite>();
			
			var sprit = "";
			switch (i)
			{
				 case 1:
				 	sprit = "bingyuan";
					break;
				 case 2:
				 	sprit = "senlin";
					break;
				 case 3:
				 	sprit = "zhaoze";
					break;
				 case 4:
				 	sprit = "huoshan";
					break;
			}
			objPicSprite.spriteName = sprit;
			BadgePrefab script = objPrefab.GetComponent<BadgePrefab>();
			// The force number, not the slot position, is passed as the badge index.
			script.Init(gameObject, i, "group");
		}
		m_objMyLegionInterface = parent;
		m_objTabControl = control;
	}
	public void ChangeBadge(GameObject obj) 
	{			
		// Nothing is preselected in this panel, hence the null check on the first pick.
		if(m_objSelect != null){
			m_objSelect.GetComponent<BadgePrefab>().selectfram.SetActive(false);
		}
		m_objSelect = obj;
	}
	private void OnClickSave() 
	{
		if (m_objSelect == null)
			return;
		
		BadgePrefab script = m_objSelect.GetComponent<BadgePrefab>();
		
		WWWForm form = new WWWForm();
		form.AddField("Force",script.GetIndex().ToString());
		HttpClient.Instance.Request("legion.php?do=ChangeForce",form,OnAckEmblem);
	}
	
	private void OnAckEmblem(Response res) 
	{
		UISystem.Instance.OnLoadOK(m_objTabControl);
		if(res.NetError || !res.Success)
			return;
		
		MyLegionInterface script = m_objMyLegionInterface.GetComponent<MyLegionInterface>();
		
		BadgePrefab badge = m_objSelect.GetComponent<BadgePrefab>();
		
		UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer){
			Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
            messageBox.Init("LegionBadgeModified", "dialog_sclose");
        });

		// The frame name comes from the force number: force 3 gives legion_frame03.
		m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objBadgeFrame.GetComponent<UISprite>().spriteName = "legion_frame0" + m_objSelect.GetComponent<BadgePrefab>().GetIndex().ToString();
		UserData.Instance.RequestLegion();
			OnClickBack();
	}
	
	private void OnClickBack() 
	{
		m_objMyLegionInterface.SetActive(true);
		Destroy(gameObject);
	}
}
