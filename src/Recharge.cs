/*
 * Runs the recharge screen without a VIP section. OnLoad fills the three currency labels and
 * requests pay channels from the SDK. OnGetPayChannel activates one menu per channel and loads the
 * selected channel's products into the ExUIMenuGroups. OnBuy sends YiBao channels to the
 * card-entry panel and other channels to webPay. onPayFinish posts a receipt taken from a JSON
 * payload to deposit_pw.php, and ispayurl stays set until payReturn gets the answer.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using com.tapjoy;
public class Recharge : MonoBehaviour
{
	/// <summary>
	/// Offset that Update gives the card panel: 78, 178 or 278 with the default, for the value,
	/// account or password input.
	/// </summary>
	public float m_fInputHeight = 78;
	public ExUIMenuGroups m_ExUIMenuGroups;
	public UILabel m_CashNum;
	public UILabel m_goldNum;
	public UILabel m_juanNum;
	public GameObject	m_yiBaoUI;
	public UIInput m_InputValue;
	public UIInput m_InputAcc;
	public UIInput m_InputPwd;

	/// <summary>
	/// Static flag set by onPayFinish while the receipt post is pending and cleared by payReturn or
	/// OnDestroy.
	/// </summary>
	public static bool ispayurl=false;
	/// <summary>
	/// pcId to list index, rebuilt on each OnGetPayChannel; a duplicate pcId makes Add throw.
	/// </summary>
	Dictionary<string, int> m_dicPayChannel = new Dictionary<string, int>();
	
	private bool localTesting;
	private bool waiting;
	string message = string.Empty;
	public static int IOSPw_payitemIndex = -1;

	void Start()
	{
		
	}

	void OnDestroy()
	{
		ispayurl = false;
	}

	/// <summary>
	/// No server request is made here; when bInLoading is set, loading ends only in OnGetPayChannel
	/// or the product callback.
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
		
	}
	
	/// <summary>
	/// The first focused input decides the panel's local y, and it goes back to 0 when none is
	/// focused.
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
			Debug.Log("orderId is null!");
			return;
		}
		return;
	}
	
	
	/// <summary>
	/// The non-YiBao search matches the selected menu's pcId, then the selected productId, and
	/// stops at the first channel whose pcId matches.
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
								Debug.Log("proinfo.productName====" + proinfo.productName + "==" + proinfo.payChanelInfo.payChannel);
								MixpanelControlInterface.Instance.SendEvent(proinfo.productName);
								FlurryControlInterface.flurryTrackEvent(proinfo.productName);
								Singleton<IfreeSDK>.Instance.webPay(proinfo,
									delegate(int returnCode){
										if(returnCode == 0)
										{
											DebugLog.Log("webPay : OK---");
											// The invariant culture makes '.' the decimal
											// separator whatever the device locale; a non-numeric
											// price throws.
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
						break;
					}
				}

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
	}
	
	/// <summary>
	/// Expects JSON with receipt and identifier fields; LitJson throws on malformed text. The form
	/// carries the SDK's uid as uin, the game UID and the receipt.
	/// </summary>
	public void onPayFinish(string data)
	{
		ispayurl = true;
		Debug.Log("BACK**************_________________________"+data);
		
		LitJson.JsonData temp = LitJson.JsonMapper.ToObject(data);
		string Receipt=temp["receipt"].ToString();
		string identifier=temp["identifier"].ToString();

		WWWForm form = new WWWForm();
		form.AddField("uin", Singleton<ArcSDKAndriod>.Instance.m_ARCUid);
		form.AddField("Uid", UserData.Instance.Info.UID);
		form.AddField("receipt", Receipt);
		
		// payReturn clears ispayurl when the server answers, whatever the outcome.
		HttpClient.Instance.Request("deposit_pw.php?", form, payReturn);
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
	/// Activates a menu per channel after resetting SelectMenu to 0. If Reposition leaves -1,
	/// loading ends here; otherwise the selected channel's product fetch ends it. A failed channel
	/// request shows passport_ plus the code.
	/// </summary>
	void OnGetPayChannel(int returnCode)
	{
		m_dicPayChannel.Clear();
		m_ExUIMenuGroups.SelectMenu = 0;
		if (returnCode == 0)
		{
			for(int i = 0; i < Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos.Count; ++i)
			{
				Debug.Log("=============" + Singleton<IfreeSDK>.Instance.m_IfreePaymentService.PayChanelInfos[i].payChannel);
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
			UISystem.ShowAlphaMsgBox("passport_" + returnCode.ToString());
			UISystem.Instance.OnLoadOK(base.gameObject);
		}
	}
	
	/// <summary>
	/// The callback ends loading, then copies the products of the first channel whose pcId equals
	/// payID into GoodsData and refreshes the page; an error code shows passport_ plus the code.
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
	/// Ignores menus without a pay ID; otherwise it clears that menu before reloading its goods
	/// behind a loading indicator.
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
	
	void OnGetUserInfo(Response ret)
	{
		m_CashNum.text = UserData.Instance.Info.Cash.ToString();
	}
	
	// yibao
	void OnYiBaoPayOk()
	{
		// Value, card number and password are checked in order, and an empty one gets a localized
		// placeholder. The value must be an integer, but the string itself is sent.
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
		
		// Only OnBuy opens this panel, and only after a non-null selection.
		GoodsData goodInfo = m_ExUIMenuGroups.GetSelectGoods();
		Debug.Log("pay inf0:::" + goodInfo.productId );
		UISystem.Instance.ShowLoading(base.gameObject);
		Ifree.PassPort.YiBaoPay(strCardNo, strCardPws, strValue, goodInfo.productId, goodInfo.productName, delegate(Ifree.CallbackData callback)
		{
			UISystem.Instance.OnLoadOK(base.gameObject);
			if (callback.Success)
			{
				// Payment counts as done only when the call succeeds and returnCode equals "0";
				// otherwise a passport_ code or http_io is shown.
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
	/// Leaves the inputs as typed; OnBuy clears them on reopening.
	/// </summary>
	void OnYiBaoPayCancel()
	{
		m_yiBaoUI.SetActive(false);
	}
	
	
	void OnAward()
	{
		UISystem.Instance.CreateLayer("Store/StoreAward");
	}
	
}
