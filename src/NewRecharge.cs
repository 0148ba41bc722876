/*
 * Drives a recharge screen with a VIP progress section. OnLoad shows the player's cash, coins and
 * tickets, asks the payment SDK singleton for pay channels and requests the VIP list from the
 * server. OnGetPayChannel activates one menu entry per channel and fetches the selected channel's
 * products through GetPayChannelProduct, whose callback fills the menu group with GoodsData;
 * OnClickMenu repeats that fetch for a tapped channel. VipListBack turns the server's deposit
 * totals into a progress bar toward the next level and copies the privilege table into
 * VipMainView's static state. OnBuy opens the card-entry panel for YiBao channels, which
 * OnYiBaoPayOk submits, and starts a web payment for the matching SDK product on other channels.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using com.tapjoy;
public class NewRecharge : MonoBehaviour
{
	/// <summary>
	/// Vertical offset that Update gives the card-entry panel when its first input is focused; the
	/// second and third inputs add 100 and 200, so with the default the panel sits at 78, 178 or
	/// 278.
	/// </summary>
	public float m_fInputHeight = 78;
	public NewExUIMenuGroups m_ExUIMenuGroups;
	public UILabel m_CashNum;
	public UILabel m_goldNum;
	public UILabel m_juanNum;
	public GameObject	m_yiBaoUI;
	public UIInput m_InputValue;
	public UIInput m_InputAcc;
	public UIInput m_InputPwd;

	/// <summary>
	/// Static, so every instance shares it; OnDestroy and payReturn reset it to false.
	/// </summary>
	public static bool ispayurl=false;
	/// <summary>
	/// Maps each channel's pcId to its index in the SDK's PayChanelInfos list and is rebuilt on
	/// every OnGetPayChannel call; Dictionary.Add throws if two channels share a pcId.
	/// </summary>
	Dictionary<string, int> m_dicPayChannel = new Dictionary<string, int>();
	
	private bool localTesting;
	private bool waiting;
	string message = string.Empty;
	/// <summary>
	/// Key that PayByHW reads from ExUIMenuGroups.IOSPw_DicGoods; it starts at -1.
	/// </summary>
	public static int IOSPw_payitemIndex = -1;

	void Start()
	{
			m_Button_Vip.gameObject.SetActive(false);
			m_Button_Fuli1.gameObject.SetActive(false);
			m_Button_Fuli2.gameObject.SetActive(false);
			vip.gameObject.SetActive(false);
			VipPanel.gameObject.SetActive(false);

			// Only the VIP button and m_Button_Fuli2 come back, so m_Button_Fuli1 stays hidden;
			// VipPanel stays hidden until VipListBack gets a successful response.
			m_Button_Vip.gameObject.SetActive(true);
			m_Button_Fuli2.gameObject.SetActive(true);
		
	}

	void OnDestroy()
	{
		ispayurl = false;
	}

	/// <summary>
	/// bInLoading is set only when GetIfreePayChannel returns true; OnGetPayChannel or the product
	/// callback later calls OnLoadOK for this object.
	/// </summary>
	void OnLoad(UISystem.LoadOperation op)
	{
		m_yiBaoUI.gameObject.SetActive(false);

		m_CashNum.text = UserData.Instance.Info.Cash.ToString();
		m_goldNum.text = UserData.Instance.Info.Coins.ToString();
		m_juanNum.text = UserData.Instance.Info.Ticket.ToString();

		if (Singleton<IfreeSDK>.Instance.GetIfreePayChannel(OnGetPayChannel))
		{
			op.bInLoading = true;
		}

		// This loading indicator is closed at the top of VipListBack, which runs for failed
		// responses too.
		UISystem.Instance.ShowLoading(base.gameObject);
		HttpClient.Instance.Request(Url.VIP_LIST, null, VipListBack);
	}
	
	
	private void VipListBack(Response ret)
	{
		// Loading ends before the error check, so a network error or a failed response does not
		// leave the indicator up.
		UISystem.Instance.OnLoadOK(base.gameObject);

		if (ret.NetError || !ret.Success)
		{
			return;
		}

		DebugLog.Log (ret.ToJson());
		
		
		// TotalDeposit may be missing, in which case DepositCount stays 0.
		int DepositCount = 0;
		if(ret.Data["TotalDeposit"] != null)
			DepositCount=int.Parse(ret.Data["TotalDeposit"].ToString());

		string[] DepositArra = new string[1];
		// VipLevelDeposit is indexed by level, with entry n holding the total deposit for level n,
		// and VipMax is its entry count.
		VipMainView.VipMax = ret.Data["VipLevelDeposit"].Count;
		int vipLevel = int.Parse(ret.Data["VipLevel"].ToString());
		VipMainView.Vip = vipLevel;
		
		// Level 0 shows the deposit's progress toward entry 1.
		if(vipLevel==0)
		{
			BeforeVipSp.gameObject.SetActive(false);
			// With DepositCount 30 and entry 1 equal to 100, the bar fills to 0.3, the label reads
			// 30/100 and BeforeLabel shows 70 still needed; int.Parse throws if the entry is not
			// an integer.
			ExpR.fillAmount=(float)DepositCount/(float)int.Parse(ret.Data["VipLevelDeposit"][1].ToString());
			ExpLabel.text=DepositCount.ToString()+"/"+ret.Data["VipLevelDeposit"][1].ToString();


			BeforeLabel.gameObject.SetActive(true);
			BeforeLabel.text=Singleton<LanguageSystem>.Instance.IDTable.GetUIString("RechargeInfo")+" "+(int.Parse(ret.Data["VipLevelDeposit"][1].ToString())-DepositCount).ToString();
			AfterLabel.gameObject.SetActive(true);
			AfterLabel.text=Singleton<LanguageSystem>.Instance.IDTable.GetUIString("RechargeResult");
			AfterVipSp.gameObject.SetActive(true);
			AfterVipSp.spriteName="vip_Num1_1";
			SpriteCash.gameObject.SetActive(true);

			
		}
		else if(vipLevel==10)
		{
			// The literal 10 is treated as the top level: the bar is full, the label shows entry
			// 10 over itself and all next-level hints are hidden.
			BeforeVipSp.gameObject.SetActive(true);
			BeforeVipSp.spriteName="vip_Num1_"+vipLevel;
			ExpR.fillAmount=1.0f;
			ExpLabel.text=ret.Data["VipLevelDeposit"][10].ToString()+"/"+ret.Data["VipLevelDeposit"][10].ToString();

			BeforeLabel.gameObject.SetActive(false);
			AfterLabel.gameObject.SetActive(false);
			AfterVipSp.gameObject.SetActive(false);
			SpriteCash.gameObject.SetActive(false);
			
		}
		else
		{
			BeforeVipSp.gameObject.SetActive(true);						
			BeforeVipSp.spriteName="vip_Num1_"+vipLevel;
			// Other levels measure against entry vipLevel+1: at level 3 with 450 deposited and
			// entry 4 equal to 600, the fill is 0.75, the label is 450/600 and 150 remains.
			ExpR.fillAmount=(float)DepositCount/(float)int.Parse(ret.Data["VipLevelDeposit"][1+vipLevel].ToString());
			ExpLabel.gameObject.SetActive(true);
			ExpLabel.text=DepositCount.ToString()+"/"+ret.Data["VipLevelDeposit"][1+vipLevel].ToString();
		
			AfterVipSp.gameObject.SetActive(true);
			// The next level's sprite name is built from the number, e.g. vip_Num1_4 when the
			// current level is 3.
			AfterVipSp.spriteName="vip_Num1_"+(vipLevel+1);
			SpriteCash.gameObject.SetActive(true);

			BeforeLabel.gameObject.SetActive(true);
			BeforeLabel.text=Singleton<LanguageSystem>.Instance.IDTable.GetUIString("RechargeInfo")+" "+(int.Parse(ret.Data["VipLevelDeposit"][1+vipLevel].ToString())-DepositCount).ToString();
			AfterLabel.gameObject.SetActive(true);
			AfterLabel.text=Singleton<LanguageSystem>.Instance.IDTable.GetUIString("RechargeResult");
		}
		
		
		// arrData is static on VipMainView, so it is cleared before refilling; otherwise Add would
		// throw on keys left from an earlier load. Each privilege level's value is wrapped in a
		// new object under Info, giving arrData[key][level]["Info"].
		VipMainView.arrData.Clear();
		LitJson.JsonData data = ret.Data["Privileges"];
		foreach (string key in data.Keys)
		{
			LitJson.JsonData arrDataJsonData = data[key];
			Dictionary<string, LitJson.JsonData> levels = new Dictionary<string, LitJson.JsonData>();
			foreach (string level in arrDataJsonData.Keys)
			{
				LitJson.JsonData info = new LitJson.JsonData(LitJson.JsonType.Object);
				info["Info"] = arrDataJsonData[level];
				levels.Add(level, info);
			}
			VipMainView.arrData.Add(key, levels);
		}

		
	

		// ShowVipDetailInRecharge works as a one-shot flag: it is reset to 0 before OnVip opens
		// the detail view.
		VipPanel.gameObject.SetActive(true);
		if(UserData.Instance.ShowVipDetailInRecharge == 1)
		{
			UserData.Instance.ShowVipDetailInRecharge = 0;
			OnVip();
		}

	
		
	}
	
	/// <summary>
	/// Each frame it sets the panel's local y from the first focused input, checked in the order
	/// value, account, password, and uses 0 when none is focused; x and z keep their values.
	/// </summary>
	void Update()
	{
		
		Vector3 localPos = m_yiBaoUI.transform.localPosition;
		if( m_InputValue.selected)
		{
			localPos.y = m_fInputHeight;	
		}
		else if( m_InputAcc.selected )
		{
			localPos.y = m_fInputHeight + 100;	
		}
		else if( m_InputPwd.selected)
		{
			localPos.y = m_fInputHeight + 200;	
		}
		else
		{
			localPos.y = 0;	
		}
		
		m_yiBaoUI.transform.localPosition = localPos;
	}
	
	/// <summary>
	/// google and IOS Gateway Pay
	/// </summary>
	/// <param name="res"></param>
	void PayByHW(Response res)
	{
		if (res.Status == 1) 
		{
			Debug.LogError("aaaa==============="+res.ToJson());
				
			GoodsData goods3 = ExUIMenuGroups.IOSPw_DicGoods[IOSPw_payitemIndex];
			
		}
		else
		{
			Debug.Log("ttttttttttttt");
			return;
		}
		return;
	}
	
	
	/// <summary>
	/// Shows a message box when nothing is selected. A YiBao channel clears the hints and text of
	/// the three inputs and opens the card panel. Any other channel looks up the selected menu's
	/// channel in the SDK list by pcId, then the product with the selected productId, sends
	/// analytics events with its name and calls webPay.
	/// </summary>
	void OnBuy()
	{
		if (m_ExUIMenuGroups.GetSelectGoods() != null)
		{
			if(m_ExUIMenuGroups.IsYiBaoPay())
			{
				m_InputValue.defaultText = string.Empty;
				m_InputAcc.defaultText = string.Empty;
				m_InputPwd.defaultText = string.Empty;

				m_InputValue.text = string.Empty;
				m_InputAcc.text = string.Empty;
				m_InputPwd.text = string.Empty;
				m_yiBaoUI.SetActive( true);
				return;
			}
			else
			{
				DebugLog.Log("webPay : "+m_ExUIMenuGroups.GetMenuPayID(m_ExUIMenuGroups.SelectMenu)+"   "+m_ExUIMenuGroups.GetSelectGoods().index);
	
				bool orflags = false;
				string paychannelstr = m_ExUIMenuGroups.GetMenuPayID(m_ExUIMenuGroups.SelectMenu);
				foreach (Ifree.Model.PayChanelInfo payinfo in Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos)
				{
					if(payinfo.pcId == paychannelstr && payinfo.PayChannelProductInfo.Count > 0)
					{
						foreach(Ifree.Model.PayChannelProductInfo proinfo in payinfo.PayChannelProductInfo)
						{
							if( proinfo.productId == m_ExUIMenuGroups.GetSelectGoods().productId )
							{
								MixpanelControlInterface.Instance.SendEvent(proinfo.productName);
								FlurryControlInterface.flurryTrackEvent(proinfo.productName);
								Singleton<IfreeSDK>.Instance.webPay(proinfo,
									delegate(int returnCode){
										if(returnCode == 0)
										{
											DebugLog.Log("webPay : OK---");
											// The price string is parsed with the invariant
											// culture, so '.' is the decimal separator on any
											// device locale; double.Parse throws if the string is
											// not a number.
											MATPlugins.MATtrackAction("Purchase",
											double.Parse(proinfo.productDefaultPrice, System.Globalization.CultureInfo.InvariantCulture),
											proinfo.productDefaultCurrency);
										}
										else
										{
											DebugLog.Log("webPay : err---");
										}
									});
								orflags = true;
								break;
							}
						}
						// The outer loop also stops at the first channel whose pcId matches,
						// whether or not one of its products matched.
						break;
					}
				}

				// Also reached when the matching channel has no products or none with the selected
				// productId.
				if(!orflags)	//no product
				{
					UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
					(layer) =>
					{
						Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
						box.Init("yibao_10000", null);
					});
				}
			}
		}
		else
		{
			UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
			          (layer) =>
			          {
						Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
						box.Init("请先选择商品", null);
					  });
		}

		// Reported on every call except the YiBao branch, which returns earlier, so it also fires
		// when nothing is selected or no product matched.
		muhe_adv_lib.AdvertServiceWrapper.reportEvent("Purchase",string.Empty);
	}
	
	
	
	private void payReturn(Response ret)
	{
		ispayurl = false;
		Debug.Log("PayInfo++++++++++++++++++return__________:"+ret.ToJson());
	}
	
	
	void OnReturn()
	{
		UISystem.Instance.Backward(base.gameObject);
	}
	
	/// <summary>
	/// SelectMenu is set to 0 before menus are activated. If Reposition leaves it at -1, loading
	/// ends here; otherwise the selected channel's products are fetched and that callback ends
	/// loading.
	/// </summary>
	void OnGetPayChannel(int returnCode)
	{
		m_dicPayChannel.Clear();
		m_ExUIMenuGroups.SelectMenu = 0;
		if (returnCode == 0)
		{
			for(int i = 0; i < Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos.Count; ++i)
			{
				m_ExUIMenuGroups.ActivateMenu(Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos[i].payChannel,
				                              Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos[i].pcId);

				m_dicPayChannel.Add(
						Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos[i].pcId, i);
			}
			
			m_ExUIMenuGroups.Reposition();
			if(m_ExUIMenuGroups.SelectMenu != -1)
			{
				string str = m_ExUIMenuGroups.GetMenuPayID(m_ExUIMenuGroups.SelectMenu);
				GetPayChannelProduct(str);
			}
			else
			{
				UISystem.Instance.OnLoadOK(base.gameObject);	
			}
		}
		else
		{
			// The return code picks the message key, e.g. code 5 shows passport_5.
			UISystem.ShowAlphaMsgBox("passport_" + returnCode.ToString());
			UISystem.Instance.OnLoadOK(base.gameObject);
		}
	}
	
	/// <summary>
	/// The callback ends loading first. On success it copies every product of the first channel
	/// whose pcId equals payID into a new GoodsData and shows the current page. A channel with no
	/// products adds nothing but still refreshes the page.
	/// </summary>
	void GetPayChannelProduct(string payID)
	{
		Singleton<IfreeSDK>.Instance.GetIfreePayChannelProduct(payID,
			delegate(int returnCode)
			{
				UISystem.Instance.OnLoadOK(base.gameObject);
				if(returnCode == 0)
				{
					foreach (Ifree.Model.PayChanelInfo payinfo in Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos)
					{
						if(payinfo.pcId == payID && payinfo.PayChannelProductInfo.Count > 0)
						{
							for(int i = 0; i < payinfo.PayChannelProductInfo.Count; ++i)
							{
								GoodsData godata = new GoodsData();
								godata.img=0;
								godata.payID = payID;
								godata.productDefaultPrice = payinfo.PayChannelProductInfo[i].productDefaultPrice.ToString();
								godata.productPoint = payinfo.PayChannelProductInfo[i].productPoint.ToString();
								godata.productId = payinfo.PayChannelProductInfo[i].productId;
								godata.productDefaultCurrency = payinfo.PayChannelProductInfo[i].productDefaultCurrency;
								godata.productName = payinfo.PayChannelProductInfo[i].productName;
								m_ExUIMenuGroups.AddGoods(godata);
							}
							break;
						}
					}
					m_ExUIMenuGroups.ShowNowPageGoods();
				}
				else
				{
					UISystem.ShowAlphaMsgBox("passport_" + returnCode.ToString());
				}
			});
	}
	
	/// <summary>
	/// Menus without a pay ID are ignored. ClearMenu runs before the fetch, whose callback adds the
	/// goods again and closes the loading shown here.
	/// </summary>
	void OnClickMenu(int index)
	{
		string payID = m_ExUIMenuGroups.GetMenuPayID(index);
		if(string.IsNullOrEmpty(payID) == false)
		{
			m_ExUIMenuGroups.SelectMenu = index;
			UISystem.Instance.ShowLoading(base.gameObject);
			m_ExUIMenuGroups.ClearMenu(payID);
			GetPayChannelProduct(payID);
		}
	}
	
	/// <summary>
	/// Refreshes only the cash label from UserData, not from the response.
	/// </summary>
	void OnGetUserInfo(Response ret)
	{
		m_CashNum.text = UserData.Instance.Info.Cash.ToString();
	}
	
	// yibao
	void OnYiBaoPayOk()
	{
		// Checks value, card number and password in that order, and an empty field gets a
		// localized placeholder and stops. The value must parse as an int: "50" passes while "50a"
		// shows yibao_7. The original string, not nValue, is sent.
		string strValue = m_InputValue.text;
		if( string.IsNullOrEmpty(strValue) )
		{
			m_InputValue.defaultText = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("yibaoDenominationNull");	
			return;
		}
		
		int nValue = -1;
		if( int.TryParse(strValue, out nValue ) == false )
		{
			UISystem.ShowAlphaMsgBox("yibao_7");
			return;
		}
		
		string strCardNo = m_InputAcc.text;
		if( string.IsNullOrEmpty(strCardNo) )
		{
			m_InputAcc.defaultText = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("yibaoCardNoNull");	
			return;
		}
		
		string strCardPws = m_InputPwd.text;
		if( string.IsNullOrEmpty(strCardPws) )
		{
			m_InputPwd.defaultText = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("yibaoCardPassNull");	
			return;
		}
		
		// The panel is opened only by OnBuy after GetSelectGoods returned non-null.
		GoodsData goodInfo = m_ExUIMenuGroups.GetSelectGoods();
		Debug.Log("pay inf0:::" + goodInfo.productId );
		UISystem.Instance.ShowLoading(base.gameObject);
		Ifree.PassPort.YiBaoPay(strCardNo, strCardPws, strValue, goodInfo.productId, goodInfo.productName, delegate(Ifree.CallbackData callback)
		{
			UISystem.Instance.OnLoadOK(base.gameObject);
			if (callback.Success)
			{
				// Success means the call completed, and the server's returnCode must also equal
				// the JSON string "0". Other codes show passport_ plus the code, and a failed call
				// shows http_io.
				if(callback.data["returnCode"].Equals((LitJson.JsonData)"0") == false)
				{
					UISystem.ShowAlphaMsgBox("passport_" + callback.data["returnCode"].ToString());
				}
				else
				{
					UISystem.ShowAlphaMsgBox("iapSucceedTips");
				}
			}
                else
			{
				UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
				          (layer) =>
				          {
							Alpha_MsgBox box = layer.GetComponent<Alpha_MsgBox>();
							
							box.Init("http_io","dialog_sclose");
						  });
			}
		});

	}
	
	private void BuySKU(string sku)
	{
		if (!waiting)
		{
			waiting = true;
		}
		
	}
	private void GetPrice(string sku)
	{
		if(!waiting)
		{
			waiting=true;
		}
	}
	
	/// <summary>
	/// Hides the panel without clearing the inputs; OnBuy clears them the next time it opens the
	/// panel.
	/// </summary>
	void OnYiBaoPayCancel()
	{
		m_yiBaoUI.SetActive(false);
	}
	
	
	void OnAward()
	{
		UISystem.Instance.CreateLayer("Store/StoreAward");
	}
	
	/// <summary>
	/// Start toggles these buttons; VipPanel is shown by VipListBack and vip by OnVip.
	/// </summary>
	public Transform m_Button_Vip;
	public Transform m_Button_Fuli1;
	public Transform m_Button_Fuli2;
	public GameObject vip;
	public Transform VipPanel;
	
	/// <summary>
	/// Filled by VipListBack: current and next level sprites, the progress bar's fillAmount and the
	/// texts around it.
	/// </summary>
	public UISprite BeforeVipSp;
	public UISprite AfterVipSp;
	public UISprite ExpR;
	public UILabel	BeforeLabel;
	public UILabel AfterLabel;
	public UILabel ExpLabel;
		
	public UISprite SpriteCash;
	
	/// <summary>
	/// Takes the level from UserData, not from the VIP list response, then broadcasts ShowVipInfo
	/// through UISystem.
	/// </summary>
	void OnVip()
	{
		vip.gameObject.SetActive(true);
			VipMainView.Vip = UserData.Instance.Info.VipLevel;
			UISystem.Instance.BroadcastMessage("ShowVipInfo");
	}
	
	void HideVipDetailView()
	{
		vip.gameObject.SetActive(false);
	}
	
	
	
}
