/*
 * Handles the forgot-password screen. Start localizes the two button labels. Confirm sends the
 * entered account name to the passport ForgetPwd call behind a loading overlay, then shows a
 * passport_ keyed message for a non-zero return code, a success message for code 0, or a network
 * error box when the request fails.
 */
using UnityEngine;

/// <summary>
/// 说明：找回密码控制器
/// </summary>
public class AccountLogin_findPassword : MonoBehaviour {
	/// <summary>
	/// 说明：账号
	/// </summary>
	public UIInput m_objAccount;
	 public UILabel m_Cancel;
    public UILabel m_Confirm;

	private string keyboardText = string.Empty;
	private bool ifShowKeyboard = true;
	void Start()
	{
		m_Cancel.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cancel");
		m_Confirm.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Confirm");
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() 
	{
	}
	


	/// <summary>
	/// 说明：确定
	/// </summary>
	void OnClickOk()
	{
		//账号
		string username = m_objAccount.text;
		// An empty account name is refused before any request or loading is started.
		if (string.IsNullOrEmpty(username))
		{
			UISystem.ShowAlphaMsgBox("passport_accountEmpty");
			return;
		}
		
		// 开始Loading
		UISystem.Instance.ShowLoading(this.gameObject);
		
		// The callback closes loading first, so the overlay goes away on every outcome.
		Ifree.PassPort.ForgetPwd(username, delegate(Ifree.CallbackData callback)
		{
			//停止Loading
			UISystem.Instance.OnLoadOK(this.gameObject);
			
			if(callback.Success)
			{
				//判断返回码
				if(!callback.data["returnCode"].Equals("0"))
				{
					//错误处理
					UISystem.ShowAlphaMsgBox("passport_" + callback.data["returnCode"].ToString());
				}
				else 
				{
					UISystem.ShowAlphaMsgBox("passport_FindPasswordOK");
				}
			}
			else
			{
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
					//设置文本
					Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
					pMessageBox.Init("http_io", "dialog_sclose");
				});
			}
		});
	}
	
	/// <summary>
	/// 说明：返回
	/// </summary>
	void OnReturn()
	{
		//界面退出
		UISystem.Instance.Backward(this.gameObject);
	}
}
