/*
 * Lets the player pick one of 50 legion emblems and save the choice to the server. Init builds the
 * grid and stores the legion panel and tab control that OnAckEmblem and OnClickBack use later, so
 * Init must run first. ChangeBadge moves the selection and OnClickSave posts the chosen index. A
 * successful reply copies the emblem onto the legion panel, and then this panel closes.
 */
using UnityEngine;
using ClientCommon;

public class ChangeBadgeInterface : MonoBehaviour {

	public GameObject m_objGrids;
	public GameObject m_objBadgePrefab;
	private GameObject m_objMyLegionInterface;
	private GameObject m_objTabControl;
	private GameObject m_objSelect;

	public void Init(GameObject parent, GameObject control ) 
	{
        for(int i=0; i<50; ++i)
        {
			GameObject objPrefab = Instantiate(m_objBadgePrefab) as GameObject;
			// Badge 1 starts selected with its frame shown, so saving without any click sends
			// index 1.
			if(i == 0){
				m_objSelect = objPrefab;
				m_objSelect.GetComponent<BadgePrefab>().selectfram.SetActive(true);
			}
			// Pads the number to four digits: 5 gives badge0005 and 12 gives badge0012.
			if((i+1).ToString().Length == 2){
				objPrefab.name = "badge00" + (i+1).ToString();
			}else if((i+1).ToString().Length == 1){
				objPrefab.name = "badge000" + (i+1).ToString();
			}
			objPrefab.transform.parent = m_objGrids.transform;
			// Six columns 100 units apart: i = 7 lands in column 1, row 1, at (-150, 50).
			objPrefab.transform.localPosition = new Vector3(-250+100 * (i%6), 150 - 100 * (i/6), 0);
			objPrefab.transform.localScale = new Vector3(1, 1, 1);
            var prefab = objPrefab.GetComponent<BadgePrefab>();
            UISprite objPicSprite = prefab.m_objPic.GetComponent<UISprite>();
            objPicSprite.spriteName = "flag_" + (i + 1).ToString();

            BadgePrefab script = objPrefab.GetComponent<BadgePrefab>();
            script.Init(gameObject, i + 1, "flag");
		}
		m_objMyLegionInterface = parent;
		m_objTabControl = control;
	}

	public void ChangeBadge(GameObject obj) 
	{			
		// Clears the old frame. obj becomes the badge whose index OnClickSave sends and
		// OnAckEmblem applies.
		m_objSelect.GetComponent<BadgePrefab>().selectfram.SetActive(false);
		m_objSelect = obj;
	}
	
	private void OnClickSave() 
	{
		if (m_objSelect == null)
			return;
		
		BadgePrefab script = m_objSelect.GetComponent<BadgePrefab>();
		
		WWWForm form = new WWWForm();
		form.AddField("Emblem",script.GetIndex().ToString());
		HttpClient.Instance.Request("legion.php?do=Emblem",form,OnAckEmblem);
		
		UISystem.Instance.ShowLoading(m_objTabControl);		
	}
	
	private void OnAckEmblem(Response res) 
	{
		UISystem.Instance.OnLoadOK(m_objTabControl);
		// On failure nothing is shown and the panel stays open with the current selection.
		if(res.NetError || !res.Success)
			return;
		
		UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer){
			Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
            messageBox.Init("LegionBadgeModifiedSuccess", "dialog_sclose");
        });

		m_objMyLegionInterface.GetComponent<MyLegionInterface>().m_objBadge.GetComponent<UISprite>().spriteName = "flag_" + m_objSelect.GetComponent<BadgePrefab>().GetIndex().ToString();
			OnClickBack();
	
	}
	
	private void OnClickBack() 
	{
		m_objMyLegionInterface.SetActive(true);
		Destroy(gameObject);
	}
}
