using UnityEngine;

/// <summary>
/// 说明：账号设置界面控制器
/// </summary>
public class AccountManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		//初始化界面
		transform.FindChild("bindingEmail").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 说明：进行邮箱绑定
	/// </summary>
	void OnBindingEmail()
	{
		// Each option opens a new layer on top, and Backward returns here.
		UISystem.Instance.CreateLayer("LoginRegister/AccountLogin/AccountLogin_BindingEmail");
	}
	
	/// <summary>
	/// 说明：修改密码
	/// </summary>
	void OnChangePassword()
	{
		UISystem.Instance.CreateLayer("LoginRegister/AccountLogin/AccountLogin_ChangePassword");
	}
	
	/// <summary>
	/// 说明：找回密码
	/// </summary>
	void OnFindPassword()
	{
		UISystem.Instance.CreateLayer("LoginRegister/AccountLogin/AccountLogin_findPassword");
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
