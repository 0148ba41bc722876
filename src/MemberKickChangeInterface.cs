/*
 * Confirms one action on a legion member, either a kick or a leadership transfer, chosen by the
 * type string passed to Init. Init fills the prompt with the member's nickname, and OnClickSave
 * posts the matching request with the stored Uid. Each reply handler then updates the member view
 * through the parent script.
 */
using UnityEngine;
using ClientCommon;

public class MemberKickChangeInterface : MonoBehaviour {
	
	public StringIDLabel Info;
	public StringIDLabel warming;
	private MemberViewInterface  parentscript;
	private string type;
	private string  Uid;
	

	public void Init(MemberViewInterface parentscript,  string Uid, string nickName,string type) {
		this.parentscript = parentscript;
		this.type = type;
		this.Uid = Uid;
		// Only "Kick" and "Change" set up the panel. Any other type leaves it unset, and
		// OnClickSave then sends nothing.
		if(type == "Kick"){
			Info.stringID = "blackTip";
			// nickName fills the placeholder in the tip.
			Info.Format(new string[]{nickName});
			if(LanguageSystem.Instance.CurrentLanguage == "ZH_CN"){
				Debug.LogError("++++++++++++++++CN");
				Info.gameObject.transform.localScale = new Vector3(40,40,0);
			}
				
			warming.gameObject.SetActive(false);	
		}else if(type == "Change"){
			
			Info.stringID = "resellTip";
			Info.Format(new string[]{nickName});
			if(LanguageSystem.Instance.CurrentLanguage == "ZH_CN"){
				Debug.LogError("++++++++++++++++CN");
				Info.FontSize = new Vector2(40,40);
				Info.gameObject.transform.localScale = new Vector3(40,40,0);
			}
			warming.gameObject.SetActive(true);
			warming.stringID = "resellTipWarning";
		}
		
	}
	
	public void OnClickSave() {
		if(type == "Kick"){
			WWWForm form  = new WWWForm();
			// Both actions send the same Uid under different field names: OutUid for a kick and
			// TransferUid for a transfer.
			form.AddField("OutUid", Uid);
			HttpClient.Instance.Request("legion.php?do=Out", form,OnAckKick);		
			UISystem.Instance.ShowLoading(gameObject);
		}else if(type == "Change"){
			WWWForm form  = new WWWForm();
			form.AddField("TransferUid", Uid);
			HttpClient.Instance.Request("legion.php?do=Transfer", form,OnAckChange);	
			UISystem.Instance.ShowLoading(gameObject);
		}
		
	}
	
	public void OnClickBack() {
		
		Destroy(gameObject);
	}
	
	
	private void OnAckKick(Response res) {
		UISystem.Instance.OnLoadOK(gameObject);
		// A failed kick closes this panel, while a failed transfer leaves it open.
		if(res.NetError || !res.Success){
			Destroy(gameObject);
			return;
		}
			
		
		UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer){
			Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
			messageBox.Init("MakeOutTip", "dialog_sclose");		
			// The parent list refresh and return run inside the message-box setup callback, after
			// the box is initialised.
			parentscript.UpdateList();
			parentscript.OnClickReturn();	
		});
	}
	
	private void OnAckChange(Response res) {
			UISystem.Instance.OnLoadOK(gameObject);
			if(res.NetError || !res.Success)
				return;
			

			UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer){
			Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
			messageBox.Init("TransferAdmin", "dialog_sclose");	
			ChangeSuccess();
			
			});
	}
	/// <summary>
	/// Returns the member view, then closes the LegionMemberInterface clone found by name, which
	/// must exist in the scene.
	/// </summary>
	private void ChangeSuccess()
	{
		parentscript.OnClickReturn();
	    GameObject.Find("LegionMemberInterface(Clone)").GetComponent<LegionMemberInterface>().OnClickBack();
				
	}
}
