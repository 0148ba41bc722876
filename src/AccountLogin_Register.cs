/*
 * Runs the account registration screen and the passport calls behind it. OnLoad labels the screen
 * and fetches the game server list. That reply can turn on a captcha, fill m_GameServers, show the
 * server picker and preselect a recommended server through SetSelect. OnRegister checks the typed
 * fields, picks a server id from an invite code or the current default, then runs CheckCaptcha and
 * CheckGameActivatedByUdid; an accepted return code leads to RegistUserName. A registration reply
 * with returnObjs is saved by savePassPort and followed by a game server login that OnLogin
 * handles; a reply without them is retried through ReLoginPassPord.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 说明：账号登录注册控制器
/// </summary>
public class AccountLogin_Register : MonoBehaviour {
	/// <summary>
	/// 说明：账号名称本地化KEY值
	/// </summary>
	private const string m_strName = "LoginName";
	/// <summary>
	/// 说明：密码名称本地化KEY值
	/// </summary>
	private const string m_strPassword = "LoginPassword";
	/// <summary>
	/// 说明：验证码服务公钥
	/// </summary>
	private const string m_strCaptchaKey = "YOUR_RECAPTCHA_PUBLIC_KEY";
	/// <summary>
	/// 说明：验证码挑战URL前缀
	/// </summary>
	private const string m_strChallengeURL = "http://www.google.com/recaptcha/api/challenge?k=";
	/// <summary>
	/// 说明：验证码图片URL前缀
	/// </summary>
	private const string m_strImageURL = "http://www.google.com/recaptcha/api/image?c=";

	/// <summary>
	/// 说明：账号
	/// </summary>
	public UIInput m_objAccount;
	/// <summary>
	/// 说明：密码1
	/// </summary>
	public UIInput m_objPassword1;
	/// <summary>
	/// 说明：密码2
	/// </summary>
	public UIInput m_objPassword2;
	/// <summary>
	/// 说明：验证
	/// </summary>
	public UIInput m_objResponse;
	/// <summary>
	/// 说明：验证码
	/// </summary>
	public UIInput m_objCode;
	/// <summary>
	/// 说明：现在服名称文本
	/// </summary>
	public UILabel m_labelNowServer;
	/// <summary>
	/// 说明：验证码
	/// </summary>
	public UITexture m_pobjCaptchaTex;
	/// <summary>
	/// 说明：游戏服列表
	/// </summary>
	private List<GameServer> m_GameServers = new List<GameServer>();
	/// <summary>
	/// 说明：游戏服列表背景对象
	/// </summary>
	public GameObject titleobj;
	public float m_fKeyboardHeight = 120.0f;
	/// <summary>
	/// 说明：默认服务器
	/// </summary>
	private int m_n32DefaultServer = 0;
	/// <summary>
	/// 说明：默认服务器的id
	/// </summary>
	private string m_strDefaultServer = string.Empty;
	
	//验证码
	public UILabel m_verifyCode;
	//服务器列表
	public GameObject m_objServer;
	/// <summary>
	/// Indicates if need captcha.
	/// </summary>
	private string m_strCaptcha = string.Empty;
	/// <summary>
	/// Captcha challange code.
	/// </summary>
	private string m_strCaptchaChallange;
	
	/// <summary>
	/// Set only when the server list reply carries NEED_CAPTCHA equal to "Y". While it stays false,
	/// CheckCaptcha skips the passport check and runs its callback directly.
	/// </summary>
	protected bool m_bNeedCaptcha;
	
	/// <summary>
	/// True only after a server list reply with GAME_SERVER. OnRegister falls back to
	/// m_strDefaultServer only while this is set, so without a list the server id can stay null.
	/// </summary>
	protected bool m_bEnableUserSelectServer;
	
	private string keyboardText = string.Empty;
	private bool ifShowKeyboard = true;
	public UILabel m_Register;
	public UILabel m_Cancel;
	
	/// <summary>
	/// 说明：资源加载调用函数
	/// </summary>
	/// <param name="op">加载操作表</param>
	private void OnLoad(UISystem.LoadOperation op)
	{
		// Labels are read from the language table by key on each load, so the texts follow the
		// current language.
		m_verifyCode.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString ("verifyCode");
		m_Cancel.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString ("cancel");
		m_Register.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString ("Register");
		
		//不重置精灵信息
		op.bResetSprite = false;
		// Keeps the loading state up while the server list is fetched; the reply callback closes
		// it with OnLoadOK before it handles any branch.
		op.bInLoading = true;
		
		//请求游戏服列表
		GetLoginGameServers();
		
		//发送UI统计信息
		MixpanelControlInterface.Instance.SendEvent("106_Frame_LoginOption");
		FlurryControlInterface.flurryTrackEvent("106_Frame_LoginOption");
		
		// The picker stays hidden and server choice stays off unless the server list reply holds
		// GAME_SERVER, which turns both back on.
		m_objServer.gameObject.SetActive(false);
		//不允许选择服务器
		m_bEnableUserSelectServer = false;
	}
	
	/// <summary>
	/// 说明：请求游戏服列表
	/// </summary>
	private void GetLoginGameServers()
	{
		//向通行证请求游戏服列表
		Ifree.PassPort.GetServerList(delegate(Ifree.CallbackData callback)
		{
			//停止加载等待中的界面
			UISystem.Instance.OnLoadOK(this.gameObject);
			// Success false means the request itself failed. That path shows the network error box
			// and leaves the screen, the same as the branch for a reply without returnObjs.
			if(callback.Success)
			{
                       Debug.Log(callback.data.ToJson());
				//判断返回码
				if(!callback.data["returnCode"].Equals("0"))
				{
					//错误处理
					UISystem.ShowAlphaMsgBox("passport_" + callback.data["returnCode"].ToString());
					//退后界面
					UISystem.Instance.Backward(this.gameObject);
				}
				else if(callback.data.Contains("returnObjs") && callback.data["returnObjs"]!=null)
				{
					//判断有什么返回信息
					if (callback.data["returnObjs"].Contains("NEED_CAPTCHA"))
					{
						// The flag is kept as the raw string and compared with "Y" below. When the
						// key is absent, the field keeps its earlier value.
						m_strCaptcha = callback.data["returnObjs"]["NEED_CAPTCHA"].ToString();
					}
					
					if (m_strCaptcha == "Y")
					{
						m_bNeedCaptcha = true;
						//显示验证码控件
						m_pobjCaptchaTex.transform.parent.gameObject.SetActive(true);
						//获取验证码图片
						GetCaptcha();
					}
					
					//服务器列表
					if (callback.data["returnObjs"].Contains("GAME_SERVER"))
					{
						// GAME_SERVER holds JSON text rather than an array, so it is turned back
						// into a string and parsed a second time before indexing.
						string jsonObj = callback.data["returnObjs"]["GAME_SERVER"].ToString();
						JsonData gameServers = JsonMapper.ToObject(jsonObj);

						for (int n = 0; n < gameServers.Count; n++)
						{
							GameServer pGameServer_Save = new GameServer(gameServers[n]);
							// Each entry is appended to m_GameServers, the list that SetSelect,
							// OnSelectServer and the invite code match in OnRegister read later.
							m_GameServers.Add(pGameServer_Save);
						}

						//显示服务器列表选择框
						m_objServer.gameObject.SetActive(true);
						//可以选择服务器
						m_bEnableUserSelectServer = true;
					}
					
					//默认服务器
					if (callback.data["returnObjs"].Contains("RECOMMENT_SERVER_ID"))
					{
						// SetSelect searches m_GameServers, so the recommended id only takes
						// effect because the list is filled just above. An id that is not in the
						// list changes nothing.
						SetSelect(callback.data["returnObjs"]["RECOMMENT_SERVER_ID"].ToString());
					}
				}
				else
				{
					// A reply with return code 0 but no returnObjs is handled as an error: a
					// message box is shown and the screen is left.
					DebugLog.Log("Error: PassPort Account Error!");
					
					UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
						//设置文本
						Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
						pMessageBox.Init("http_io", "dialog_sclose");
					});
					
					//退后界面
					UISystem.Instance.Backward(this.gameObject);
				}
			}
			else
			{
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
					//设置文本
					Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
					pMessageBox.Init("http_io", "dialog_sclose");
				});
				
				//退后界面
				UISystem.Instance.Backward(this.gameObject);
			}
		});
	}

	/// <summary>
	/// Gets the captcha.
	/// </summary>
	private void GetCaptcha() 
	{
		// The texture's collider is off while a new image loads. Each exit path below turns it
		// back on or starts the fetch again.
		if (m_pobjCaptchaTex.collider != null) 
		{
			m_pobjCaptchaTex.collider.enabled = false;
		}
		
		//向google请求验证
		HttpClient.Instance.RequestUrl(m_strChallengeURL + m_strCaptchaKey, delegate(WWW www){
			//判断请求是否成功
			if(!string.IsNullOrEmpty(www.error))
			{
				if (m_pobjCaptchaTex.collider != null)
				{
					m_pobjCaptchaTex.collider.enabled = true;
				}
				// A failed challenge request keeps the old image and only re-enables the collider.
				return;
			}
			
			//解析验证码
			string returnData = www.text;
			
			//从google服务器取得验证码challenge和验证图片URL
			int i = returnData.IndexOf("challenge : '");
			// Moves i past the marker to the first character of the challenge value; a reply
			// without the marker or its closing quote is dropped like a failed request.
			i = i + "challenge : '".Length;
			// The search for the closing quote and comma starts at the beginning of the value, so
			// an earlier "'," cannot end it.
			int j = returnData.IndexOf("',", i);
			// Example: with the marker missing, IndexOf gives -1 and i becomes 12, which is below
			// the marker length of 13, so the check catches it. With the marker at 20, i is 33,
			// and a closing "'," at 45 yields a 12 character challenge.
			if (i < "challenge : '".Length || j < 0)
			{
				if (m_pobjCaptchaTex.collider != null)
				{
					m_pobjCaptchaTex.collider.enabled = true;
				}
				return;
			}
			// The challenge is kept in a field because the image request, CheckCaptcha and
			// RegistUserName all send it later.
			m_strCaptchaChallange = returnData.Substring(i, j - i);
			
			//请求验证码图片
			HttpClient.Instance.RequestUrl(m_strImageURL + m_strCaptchaChallange, delegate(WWW www1)
			{
				if(!string.IsNullOrEmpty(www1.error))
				{
					// A failed image download starts over with a new challenge instead of reusing
					// the one just parsed.
					GetCaptcha();
					return;
				}
				
				m_pobjCaptchaTex.mainTexture = www1.texture;
				m_pobjCaptchaTex.MakePixelPerfect();
				// The widget is resized to the downloaded image. A collider is added the first
				// time, so later passes only need to enable it.
				if (m_pobjCaptchaTex.collider == null)
				{
					NGUITools.AddWidgetCollider(m_pobjCaptchaTex.gameObject);
				}
				m_pobjCaptchaTex.collider.enabled = true;
			});
		});
	}

	/// <summary>
	/// Checks the captcha.
	/// </summary>
	/// <param name='cb'>
	/// Callback on success.
	/// </param>
	private void CheckCaptcha(Callback cb) 
	{
		if (!m_bNeedCaptcha) 
		{
			// Without a captcha, the callback takes the same NextTick route as a passed check, so
			// OnRegister continues along one path either way.
			GameClient.Instance.NextTick(cb);
			return;
		}
		
		string strResponse = m_objResponse.text;
		if (string.IsNullOrEmpty(strResponse)) 
		{
			// An empty answer stops here without a request. The loading shown by OnRegister is
			// closed so the user can try again.
			UISystem.ShowAlphaMsgBox("passport_60022");
			
			//停止加载等待中的界面
			UISystem.Instance.OnLoadOK(this.gameObject);
			return;
		}
		
		//向通行证检查验证码是否正确
		Ifree.PassPort.CheckCaptcha(m_strCaptchaChallange, strResponse, delegate(Ifree.CallbackData callback)
		{
			if(callback.Success)
			{
				//判断返回码
				if(!callback.data["returnCode"].Equals("0"))
				{
					// A rejected answer closes loading and shows the passport_ keyed message, and
					// the callback does not run.
					UISystem.Instance.OnLoadOK(this.gameObject);
					//错误处理
					UISystem.ShowAlphaMsgBox("passport_" + callback.data["returnCode"].ToString());
				}
				else
				{
					GameClient.Instance.NextTick(cb);
				}
			}
			else
			{
				//停止加载等待中的界面
				UISystem.Instance.OnLoadOK(this.gameObject);
				
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
					//设置文本
					Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
					pMessageBox.Init("http_io", "dialog_sclose");
				});
			}
		});
	}
	
	/// <summary>
	/// 说明：设置选择服务器ID
	/// </summary>
	/// <param name="id">设置的服务区ID</param>
	public void SetSelect(string id)
	{
		//服务器查找替换,根据服务器ID进行比较
		GameServer[] tempServers = m_GameServers.ToArray();
		// Linear search by gsId: the first match sets the default id and the label. Called from
		// the server list reply and from AccountLogin_ServerList on confirm; an unknown id leaves
		// both unchanged.
		for (int i = 0; i < tempServers.Length; i++)
		{
			//替换显示的服务器
			if (tempServers[i].gsId.Equals(id))
			{
				//默认服务器的服务器ID
				m_strDefaultServer = id;
				//显示服务器名称
				m_labelNowServer.text = tempServers[i].gsName;
				break;
			}
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() 
	{
	}

	/// <summary>
	/// 说明：选择服务器
	/// </summary>
	void OnSelectServer()
	{
		// SetSelect must run before Init, because Init builds the elements and each one compares
		// its id with the stored selection to decide whether it shows as selected.
		UISystem.Instance.CreateLayer("LoginRegister/AccountLogin/AccountLogin_ServerList", delegate(GameObject layer) {
			AccountLogin_ServerList pUI = layer.GetComponent<AccountLogin_ServerList>();
			pUI.SetSelect(m_strDefaultServer);
			pUI.Init(m_GameServers);
		});
	}

	/// <summary>
	/// 说明：进入游戏
	/// </summary>
	void OnRegister()
	{
		//发送UI统计信息
		MixpanelControlInterface.Instance.SendEvent("108_Button_UserRegistration");
		FlurryControlInterface.flurryTrackEvent("108_Button_UserRegistration");
		
		//账号
		string username = m_objAccount.text;
		// Checks run in this order and stop at the first failure, each with its own message key:
		// empty account, account under 4 characters, empty password, password under 4, empty
		// confirmation, then mismatch.
		if (string.IsNullOrEmpty(username))
		{
			UISystem.ShowAlphaMsgBox("passport_accountEmpty");
			return;
		}
		
		if (username.Length < 4)
		{
			//账号长度不得小于4
			UISystem.ShowAlphaMsgBox("passport_nameLength");
			return;
		}

		//密码1
		string password = m_objPassword1.text;
		if (string.IsNullOrEmpty(password))
		{
			UISystem.ShowAlphaMsgBox("passport_passwordEmpty");
			return;
		}

		if (password.Length < 4)
		{
			//密码长度不得小于4
			UISystem.ShowAlphaMsgBox("passport_passwordLength");
			return;
		}

		//密码2
		string password2 = m_objPassword2.text;
		if (string.IsNullOrEmpty(password2))
		{
			UISystem.ShowAlphaMsgBox("passport_passwordagain");
			return;
		}
		
		// Equals is an exact, case-sensitive comparison of the two typed passwords.
		if (!password.Equals(password2))
		{
			//密码和确认密码不相同
			UISystem.ShowAlphaMsgBox("passport_pwdNotSame");
			return;
		}
		
		//判断是否推广注册
		string code = m_objCode.text;
		//记录玩家选择的服务器
		string serverID = null;
		//判断用户是否有推广码
		if (!string.IsNullOrEmpty(code))
		{
			//记录服务器的key
			string strGameServer_Key = string.Empty;
			//记录用户的推广码
			string strInvite_Code = string.Empty;

			//长度不少于9时前三位为服务器key
			if (code.Length >= 9)
			{
				//记录服务器的key
				strGameServer_Key = code.Substring(0,3);
				//记录用户的推广码
				strInvite_Code = code.Substring(3);
			}
			else
			{
				//记录玩家输入的服务器ID代理
				serverID = "1004712903";
				//记录用户的推广码
				strInvite_Code = code;
			}
			
			// By here, a code of 9 or more characters has been split into a 3 character server key
			// and the rest as the invite code, so "abc123456" gives key "abc". A shorter code has
			// no key and keeps the fixed serverID set above. With no server list fetched, only a
			// keyless code can go on.
			if (m_GameServers.Count == 0)
			{
				if (!string.IsNullOrEmpty(strGameServer_Key))
				{
					//没有获取到服务器列表的情况下，只有在输入服务器key为空时才进行配置的服务器的推广注册操作
					UISystem.ShowAlphaMsgBox("passport_errcode");
					return;
				}
			}
			else
			{
				//判断是否有相同的key匹配
				bool bServer_isSame = false;
				//获取游戏服列表
				GameServer[] tempServers = m_GameServers.ToArray();
				// With no key, the loop only confirms that the fixed id is in the list. With a
				// key, it compares Common.GenerateGSKey of each gsId and takes the first server
				// whose key matches.
				for (int i = 0; i < tempServers.Length; i++)
				{
					GameServer pServer_Check = tempServers[i];
					//判断是否有key值
					if (string.IsNullOrEmpty(strGameServer_Key))
					{
						//判断服务器id是否在列表中
						if (pServer_Check.gsId == serverID)
						{
							bServer_isSame = true;
							break;
						}
					}
					else
					{
						//判断服务器的key值
						if (Common.GenerateGSKey(pServer_Check.gsId) == strGameServer_Key)
						{
							//记录玩家选择的服务器
							serverID = pServer_Check.gsId;
							//找到相同的服务器ID
							bServer_isSame = true;
							break;
						}
					}
				}
				
				//判断是否有相同的key
				if (!bServer_isSame)
				{
					//判断是否有输入
					if (!string.IsNullOrEmpty(strGameServer_Key) && tempServers.Length > 0)
					{
						//提示服务器key错误
						UISystem.ShowAlphaMsgBox("passport_errcode");
						// A key that matches no listed server stops registration. A keyless code
						// whose fixed id is not listed falls through with serverID cleared.
						return;
					}
					//用户进行默认服务器的推广码注册
					serverID = null;
				}
			}
		}
		
		//玩家在没有输入的情况下进行选服操作
		if (string.IsNullOrEmpty(serverID) && m_bEnableUserSelectServer)
		{
			// Any empty server id at this point takes the picker's default, but only when a server
			// list was loaded. For example, no code and a loaded list with default "7" sends "7".
			serverID = m_strDefaultServer;
		}

        // Loading shows from here; CheckCaptcha and each branch of the reply below close it.
        UISystem.Instance.ShowLoading(this.gameObject);
		CheckCaptcha(
			delegate() {
				DebugLog.Log("Captcha check ok!");
				
				// The typed account name is sent to CheckGameActivatedByUdid, and the return code
				// picks the branch. This callback tests res == 0 rather than Success.
				Ifree.PassPort.CheckGameActivatedByUdid(username,  delegate(Ifree.CallbackData callback)
				{
					if (callback.res == 0)
					{
                        Debug.Log("1");
						if (callback.data["returnCode"].Equals("0")) 
						{
                            Debug.Log("2");
							UISystem.Instance.OnLoadOK(this.gameObject);
                            //错误处理
                            UISystem.ShowAlphaMsgBox("passport_90102");
                            // Code 0 shows the passport_90102 message and fetches a fresh captcha
                            // image so the user can try again.
                            GetCaptcha();
						} 
						else if (callback.data["returnCode"].Equals("90204"))
						{
                            Debug.Log("3");
							//停止加载对话框
							UISystem.Instance.OnLoadOK(this.gameObject);
							// Code 90204 goes straight to registration. The captcha answer is read
							// from the field now, not when OnRegister started.
							RegistUserName(username, password, serverID, m_strCaptchaChallange, m_objResponse.text);
						} 
						else if (callback.data["returnCode"].Equals("90405"))
						{
							//停止加载对话框
							UISystem.Instance.OnLoadOK(this.gameObject);
							
							// Code 90405 asks for confirmation first. The loading closed above is
							// shown again only if the dialog returns 1; any other choice only
							// closes loading.
							UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_MsgBox", delegate(GameObject layer) {
								Agree_Cancel_MsgBox pMessageBox = layer.GetComponent<Agree_Cancel_MsgBox>();
								pMessageBox.Init("passport_tishi");
								pMessageBox.SetCallback(delegate(int ret){
									if (ret == 1)
									{
										//开始加载对话框
										UISystem.Instance.ShowLoading(this.gameObject);
										RegistUserName(username, password, serverID, m_strCaptchaChallange, m_objResponse.text);
									} 
									else
									{
										//停止加载对话框
										UISystem.Instance.OnLoadOK(this.gameObject);
									}
								});
							});
						} 
						else
						{
							//停止加载对话框
							UISystem.Instance.OnLoadOK(this.gameObject);
							
							// Any other return code ends with the network error box.
							UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
								//设置文本
								Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
								pMessageBox.Init("http_io", "dialog_sclose");
							});
						}
					}
					else
					{
						//停止加载等待中的界面
						UISystem.Instance.OnLoadOK(this.gameObject);
						
						UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
							//设置文本
							Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
							pMessageBox.Init("http_io", "dialog_sclose");
						});
					}
				});
			}
		);
	}

	/// <summary>
	/// Uses the xieyi.
	/// </summary>
	/// <param name='username'>
	/// Username.
	/// </param>
	/// <param name='password'>
	/// Password.
	/// </param>
	/// <param name='serverID'>
	/// Server I.
	/// </param>
	/// <param name='challenge'>
	/// Challenge.
	/// </param>
	/// <param name='captcha'>
	/// Captcha.
	/// </param>
	private void UseXieyi(string username, string password, string serverID, string challenge, string captcha)
	{
	}

	/// <summary>
	/// 说明：注册用户名
	/// </summary>
	private void RegistUserName(string username, string password, string serverID, string challenge, string captcha)
	{
		//给PassPort写入username
          Debug.Log("6");
		// A successful request has three outcomes. A non-zero code shows a passport_ message and a
		// new captcha. Code 0 with returnObjs saves them and logs into the game server, with
		// OnLogin handling the result. Code 0 without them retries a passport login by name one
		// second later.
		Ifree.PassPort.RegistUserName(username, password, serverID, challenge, captcha, delegate(Ifree.CallbackData callback)
		{
			if(callback.Success)
			{
                   Debug.Log("7");
				//判断返回码
				if(!callback.data["returnCode"].Equals("0"))
				{
                       Debug.Log("8");
					//停止加载等待中的界面
					UISystem.Instance.OnLoadOK(this.gameObject);
					
					//错误处理
					UISystem.ShowAlphaMsgBox("passport_" + callback.data["returnCode"].ToString());
					GetCaptcha();
				}
				else
				{
                       Debug.Log("9");
					//注册需要返回游戏界面验证
					DebugLog.Log("sdfsaf==="+callback.data.ToJson());
					if (callback.data.Contains("returnObjs") && callback.data["returnObjs"]!=null)
					{
                           Debug.Log("11");
						savePassPort(callback.data["returnObjs"]);
						//登录服务器
						GameServerLogin.Login(OnLogin);
					} 
					else
					{
                           Debug.Log("10");
						// Invoke finds ReLoginPassPord by its name string, so renaming that method
						// would stop this call.
						Invoke("ReLoginPassPord",1f);
					}
				}
			}
			else
			{
				//停止加载等待中的界面
				UISystem.Instance.OnLoadOK(this.gameObject);
				
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
					//设置文本
					Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
					pMessageBox.Init("http_io", "dialog_sclose");
				});
				// A failed request also fetches a new captcha image, as the error-code branch
				// does.
				GetCaptcha();
			}
		});
	}
	
	/// <summary>
	/// Logs in again with the texts in the account and password fields at the time it runs, not the
	/// values that registration used.
	/// </summary>
	private void ReLoginPassPord()
	{
		DebugLog.Log("==================ReLoginPassPord");
		//账号
		string username = m_objAccount.text;
		//密码1
		string password = m_objPassword1.text;
		
		Ifree.PassPort.LoginByUserName(username, password, delegate(Ifree.CallbackData callback){
			if(callback.Success)
			{
				//判断返回码
				if(!callback.data["returnCode"].Equals("0"))
				{
					//停止加载等待中的界面
					UISystem.Instance.OnLoadOK(this.gameObject);
					
					//如果返回码错误
					UISystem.ShowAlphaMsgBox("passport_" + callback.data["returnCode"].ToString());
				}
				else
				{
					//注册需要返回游戏界面验证
					if (callback.data.Contains("returnObjs") && callback.data["returnObjs"]!=null)
					{
						savePassPort(callback.data["returnObjs"]);
						//登录服务器
						GameServerLogin.Login(OnLogin);
					} 
					else
					{
						// While code 0 comes back without returnObjs, it schedules itself again
						// every 3 seconds. It stops on an error code, a failed request or a reply
						// with returnObjs.
						Invoke("ReLoginPassPord",3f);
					}
				}
			}
			else
			{
				//停止加载等待中的界面
				UISystem.Instance.OnLoadOK(this.gameObject);

                
				
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer) {
					//设置文本
					Alpha_MsgBox pMessageBox = layer.GetComponent<Alpha_MsgBox>();
					pMessageBox.Init("http_io", "dialog_sclose");
				});
			}
		});
	}

	/// <summary>
	/// Adds the invite code to the passport data and stores it, using the same prefix rule as
	/// OnRegister. A code of 9 or more characters loses its first 3, so "abc123456" stores
	/// "123456"; a shorter code is stored whole; an empty code adds nothing.
	/// </summary>
	private void savePassPort(JsonData pp)
	{
		string code = m_objCode.text;
		// newjson is the same JsonData object as pp, so the invite_code key is added to the
		// caller's reply data too.
		JsonData newjson = pp;
		//判断是否推广注册
		if (!string.IsNullOrEmpty(code))
		{
			//记录用户的推广码
			string strInvite_Code = string.Empty;

			//长度不少于9时前三位为服务器key
			if (code.Length >= 9)
			{
				//记录用户的推广码
				strInvite_Code = code.Substring(3);
			}
			else
			{
				//记录用户的推广码
				strInvite_Code = code;
			}
			
			newjson["invite_code"] = strInvite_Code;
		}
		
		// The whole object, invite code included, is written as JSON text.
		UserPassportData.writePassPort(newjson.ToJson());
	}
	/// <summary>
	/// 说明：重新生成验证码
	/// </summary>
	void OnChangeCaptcha()
	{
		// Same path as the first fetch, including the collider staying off until the new image
		// arrives.
		GetCaptcha();
	}

	/// <summary>
	/// 说明：登录
	/// </summary>
	/// <param name="ret">返回值</param>
	void OnLogin(Response ret)
	{
		//关掉等待界面
		UISystem.Instance.OnLoadOK(this.gameObject);
		
		//登录游戏退出
		if (!ret.Success) 
		{
			// A failed game server login closes loading and shows the network error, and no reply
			// fields are stored.
			DebugLog.Log("Login Game Server Failed!");
			UISystem.ShowAlphaMsgBox("http_io");
			return;
		}
		
		if (ret.Data.Contains("AuthType")) 
		{
			// AuthType and AuthSerial are copied into Common only when present. int.Parse and
			// Convert.ToInt64 throw if the text is not a number.
			Common.AuthType = int.Parse(ret.Data["AuthType"].ToString());
		}
		
		if (ret.Data.Contains("AuthSerial")) 
		{
			Common.AuthSerial = System.Convert.ToInt64(ret.Data["AuthSerial"].ToString());
		}
        if (ret.Data.Contains("invite"))
        {
             // The invite flag on GameClient is set from the reply only when the reply carries
             // invite; otherwise the earlier value stays.
             if((bool)ret.Data["invite"])
            {
                GameClient.Instance.m_ifInvite = true;  
            }else
            {
                GameClient.Instance.m_ifInvite = false; 
            }
        }

		//判断是否是否设置用户名
		if (int.Parse(ret.Data["isSetNick"].ToString()) == 0)
		{

			// isSetNick 0 leads to the user info request and, through OnCheckVersion, to the
			// update screen. Any other value opens the nickname screen instead.
			DebugLog.Log("isSetNick 0, prepare to change scene");

            HttpClient.Instance.Request("user.php?do=GetUserinfo", null, OnCheckVersion);


            
			return;
		}
		//显示设置用户名界面
		UISystem.Instance.CreateLayer("LoginRegister/SetNickUI");

	}

   /// <summary>
   /// Only a successful user info request opens the update screen; failure shows the network error
   /// and leaves this screen open.
   /// </summary>
   private void OnCheckVersion(Response ret)
    {
        Debug.Log("user.php?do=GetUserinfo______________:"+ret.ToJson());
        if (ret.Success)
        {
            UISystem.Instance.CreateLayer("Update/UpdateUI", null);
        }
        else
        {
            UISystem.ShowAlphaMsgBox("http_io");
        }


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
