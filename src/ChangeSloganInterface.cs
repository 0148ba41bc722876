/*
 * Edits the legion slogan. Init shows the current text, and OnClickSure checks it and posts it to
 * the server. A successful reply shows a confirmation and closes the panel.
 */
using UnityEngine;
using ClientCommon;

public class ChangeSloganInterface : MonoBehaviour {

	public GameObject m_objSlogan;
	
	private GameObject m_objMyLegionInterface;
	public void Init(string slogan, GameObject myLegionInterface) 
	{
		m_objMyLegionInterface = myLegionInterface;
		
		UILabel labelslogan = m_objSlogan.GetComponent<UILabel>();
		labelslogan.text = slogan;
		
		UISprite[] sprites = transform.gameObject.GetComponentsInChildren<UISprite>();
		foreach( var sprite in sprites ){
			// Only sprites from the ui_text atlas are resized to their native pixel size.
			if(sprite.atlas.name != "ui_text")
				continue;
			sprite.MakePixelPerfect();	
		}	
		
	
	}
	
	private void OnClickCancel()
	{
		Destroy(gameObject);	
	}
	
	private void OnClickSure()
	{
		UILabel labelslogan = m_objSlogan.GetComponent<UILabel>();
        // An empty slogan is ignored without any message.
        if (string.IsNullOrEmpty(labelslogan.text)) return;
        string sensitive = LanguageSystem.Instance.Sensitive.GetSensitiveString(labelslogan.text);
        // A non-empty result from the sensitive-word check blocks the request and shows
        // sensitive_filter instead.
        if (!string.IsNullOrEmpty(sensitive))
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
            {
                Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
                messageBox.Init("sensitive_filter", "dialog_sclose");
            });
            return;
        }
		WWWForm form = new WWWForm();
		form.AddField("Slogan",labelslogan.text);
		
		HttpClient.Instance.Request("legion.php?do=Slogan",form,OnAckChangeSlogan);
		
		
	}
	
	
	private void OnAckChangeSlogan(Response res)
	{
		// On failure nothing is shown and the panel stays open.
		if(res.NetError || !res.Success) return;
			
		UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer){
			Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
			messageBox.Init("LegionSloganUpdated", "dialog_sclose");				
		});
		
		Destroy(gameObject);
	}
	
}
