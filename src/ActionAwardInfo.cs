using UnityEngine;
using LitJson;
using System;

/// <summary>
/// One welfare reward row: icon, name, description and a claim button whose state depends on the
/// welfare kind.
/// </summary>
public class ActionAwardInfo : MonoBehaviour
{

	public UISprite m_objSpriteHeader; // 物品类型的图标
	public UITexture m_objTexHeader; // 对应卡片、符文图片
	public UIButtonMessage labbuttonmessage;
	public StringIDLabel m_strAward; // 物品名称
	public UILabel m_strDate; // 物品描述
	public Collider buttoncollider;
	public UISprite buttonsp;
	public UITexture buttontex;
	public Texture _yiliangqu;
	public Texture _keliangqu;
	public Texture _weidacheng;
	/// <summary>
	/// Shared by every row: "a" means the registration reward is not yet claimed in this session,
	/// "b" means it was claimed.
	/// </summary>
	public static string reglingqu="a";
	public Transform stars;
	private bool isclkck=false;
	private JsonData dataall;
	private string atypeall;
	private ActionAwardInterface m_father;

	/// <summary>
	/// Atype picks the button rule: PayWelfare uses the server's Get value, RegWelfare uses Regtime
	/// and reglingqu, LevelWelfare compares with the player level. Any other atype leaves the
	/// button unchanged.
	/// </summary>
	public void Init (JsonData data,int i,string atype,ActionAwardInterface father)
	{
		string type = data["WelfareType"].ToString();
		string[] param = new string[1];
		this.dataall = data;
		this.atypeall = atype;
		m_father = father;
		if (atype == "PayWelfare") {
			ChangeButtonSta(int.Parse(data["Get"].ToString()));
		}else if (atype == "RegWelfare") {
			// Regtime 0 with no claim this session makes the button claimable; -1 or a claim
			// already made this session marks it done; anything else shows not finished.
			if(UserData.Instance.Info.Regtime==0&&reglingqu=="a"){
				ChangeButtonSta(1);
			}else if(UserData.Instance.Info.Regtime==-1||reglingqu=="b"){
				ChangeButtonSta(2);
			}else{
				ChangeButtonSta(0);
			}
		}else if (atype =="LevelWelfare"){
			// Claimable once the player's level reaches the required level, for example required
			// 10 at level 10.
			if(int.Parse(data["Level"].ToString())<=UserData.Instance.Info.Level){
				ChangeButtonSta(1);
			}else
			{
				ChangeButtonSta(0);
			}
		}
		if(type=="4"){
			m_objSpriteHeader.spriteName="gem.jpg";
			m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
			param[0]=data["Name"].ToString();
			m_strAward.text=data["Name"].ToString();
			m_objSpriteHeader.gameObject.SetActive(true);
			
		}else if (type=="5"){
			m_objSpriteHeader.spriteName="coin.jpg";
			m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
			m_strAward.text=data["Name"].ToString();
			m_objSpriteHeader.gameObject.SetActive(true);
			
		}else if (type=="3"){
			m_objSpriteHeader.spriteName="cash.jpg";
			m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
			m_strAward.text=data["Name"].ToString();
			m_objSpriteHeader.gameObject.SetActive(true);
			
		}else if (type=="1"){
			// The texture loads asynchronously; if it comes back null, a log line is written and
			// the header stays empty.
			ResourceSystem.Load (Common.GetCardHeadPath(data["WelfareId"].ToString()), delegate(UnityEngine.Object texture) {
				m_objTexHeader.mainTexture = texture as Texture;
				if (m_objTexHeader.mainTexture == null) {
					DebugLog.Log("header pic "+data["WelfareId"].ToString()+" is Null");
					return;
				}

		});
			CardInfo card=Singleton<CardDataBase>.Instance.GetCardForID(data["WelfareId"].ToString());
			if (card != null) {
				// Turns on one star child per card star; stars must have at least that many
				// children.
				for(int g=0;g<card.Star;g++){
					stars.GetChild(g).gameObject.SetActive(true);
				}
			}
			labbuttonmessage.enabled=true;
			if (card != null) {
				param[0] = card.CardName;
			} else {
				param[0] = string.Empty;
			}
			m_objTexHeader.gameObject.SetActive(true);
			m_strAward.text=param[0];
		}else if (type=="2"){
			ResourceSystem.Load (Common.GetRuneImgPath(data["WelfareId"].ToString()), delegate(UnityEngine.Object texture) {
				m_objTexHeader.mainTexture = texture as Texture;
				if (m_objTexHeader.mainTexture == null) {
					DebugLog.Log("header pic "+data["WelfareId"].ToString()+" is Null");
					return;
				}
				
			});
			RuneInfo rune=Singleton<RuneDataBase>.Instance.GetRuneForID(data["WelfareId"].ToString());
			
			m_objTexHeader.gameObject.SetActive(true);
			// As in the card branch, a rune missing from the database leaves an empty name.
			param[0]=rune != null ? rune.RuneName : string.Empty;
			m_strAward.stringID="activity5";
			m_strAward.Format(param);			
		}
		
		m_strDate.text=data["Content"].ToString();
		
	}

	void OnApplicationPause (bool pause)
	{
		DebugLog.Log ("OnApplicationPause = " + pause);
		if (pause) {
			return;
		}
	}
	/// <summary>
	/// The loading indicator is shown even when a claim is already in flight, and the isclkck guard
	/// then sends no request.
	/// </summary>
	public void OnClaimClikc ()
	{
		UISystem.Instance.ShowLoading (gameObject);
		if(!isclkck)
		{
			int receiveType = 0;
				WWWForm form=new WWWForm();
				form.AddField("id",int.Parse(dataall["Id"].ToString()));
				if(atypeall=="PayWelfare"){
					receiveType =1;
				}else if(atypeall=="LevelWelfare"){
				receiveType =2;
			}else if(atypeall=="RegWelfare"){
					receiveType =3;
					// The registration button is marked done before the reply arrives; a failed
					// reply makes it claimable again.
					ChangeButtonSta(2);
				}
				form.AddField("type",receiveType);
			
			// Set before sending so further taps send no duplicate request until the reply comes
			// back.
			isclkck=true;
			HttpClient.Instance.Request("shop.php?do=RecieveAward",form,OnAckGetSignAward);
		}
	}		
	
	private void OnAckGetSignAward (Response res)
	{
		UISystem.Instance.OnLoadOK(gameObject);
		// On failure the flag is cleared so the player can try to claim again.
		if (res.NetError || !res.Success) {
			UISystem.Instance.Backward(gameObject);
			isclkck=false;
			if(atypeall=="RegWelfare"){
				ChangeButtonSta(1);
			}
			return;
		}

		// The parent reloads its list before the reward dialog opens.
		m_father.ReLoad();
		UISystem.Instance.OnLoadOK(gameObject);
		UserData.Instance.RequestUserInfo ();
		switch(int.Parse(dataall["WelfareType"].ToString()))
		{
			case 1:
			UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) {
				Slider_MsgBox slider = layer.GetComponent<Slider_MsgBox>();
				slider.Init("Coin_Brief");
				MessageBoxContent content=slider.m_pobjContent.GetComponent<MessageBoxContent>();
				content.m_pobjLabelDiscp.text=dataall["Name"].ToString();
				content.m_pobjTextureIcon.mainTexture=this.m_objTexHeader.mainTexture;
				content.m_pobjSpriteIcon.enabled=false;
			});
			break;
			case 3:
			UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) {
				Slider_MsgBox slider = layer.GetComponent<Slider_MsgBox>();
				slider.Init("Coin_Brief");
				MessageBoxContent content=slider.m_pobjContent.GetComponent<MessageBoxContent>();
				content.m_pobjLabelDiscp.text=dataall["Name"].ToString();
				content.m_pobjSpriteIcon.spriteName="cash.jpg";
			});
			break;
			case 4:
			UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) {
				Slider_MsgBox slider = layer.GetComponent<Slider_MsgBox>();
				slider.Init("Coin_Brief");
				MessageBoxContent content=slider.m_pobjContent.GetComponent<MessageBoxContent>();
				content.m_pobjLabelDiscp.text=dataall["Name"].ToString();
				content.m_pobjSpriteIcon.spriteName="gem.jpg";
			});
			break;
			case 5:
			UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) {
				Slider_MsgBox slider = layer.GetComponent<Slider_MsgBox>();
				slider.Init("Coin_Brief");
				MessageBoxContent content=slider.m_pobjContent.GetComponent<MessageBoxContent>();
				content.m_pobjLabelDiscp.text=dataall["Name"].ToString();
				content.m_pobjSpriteIcon.spriteName="icon_crash3";
			});
			break;
			case 2:
			UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer) {
				Slider_MsgBox slider = layer.GetComponent<Slider_MsgBox>();
				slider.Init("Coin_Brief");
				MessageBoxContent content=slider.m_pobjContent.GetComponent<MessageBoxContent>();
				content.m_pobjLabelDiscp.text=dataall["Name"].ToString();
				content.m_pobjTextureIcon.mainTexture=this.m_objTexHeader.mainTexture;
				content.m_pobjSpriteIcon.enabled=false;
				
			});
			break;
		}
		// Records the claim for this session so rows built afterwards show registration as done.
		if(atypeall=="RegWelfare"){
			reglingqu="b";
		}
	}

	private void OnCardButtonClick(){
		// The detailed card view is used only when the level, evolution, skill and wash values are
		// all present; otherwise only the card id is passed.
		if (dataall.Contains ("SkillNew") && dataall.Contains ("CardLevel") && dataall.Contains ("Evolution") && dataall.Contains ("WashTime") && dataall.Contains ("SkillNew")) {
			TiptopCardDetails.CreateBaseCardID (dataall ["WelfareId"].ToString (), int.Parse (dataall ["CardLevel"].ToString ()), 0, int.Parse (dataall ["Evolution"].ToString ()), int.Parse (dataall ["SkillNew"].ToString ()), int.Parse (dataall ["WashTime"].ToString ()), null, null, null, false);
		} else {
			TiptopCardDetails.CreateBaseCardID (dataall ["WelfareId"].ToString (), null, null, null, false);
		}
	}

	/// <summary>
	/// 0 shows not finished, 1 shows claimable, 2 shows done; the collider is enabled only for 1,
	/// and other values change nothing.
	/// </summary>
	public void ChangeButtonSta(int sta){
		switch(sta)
		{
		case 0:
			buttonsp.spriteName="rect_weiwancheng";
			buttoncollider.enabled=false;
			break;
		case 1:
			buttonsp.spriteName="rect_kelingqu";
			buttoncollider.enabled=true;
			break;
		case 2:
			buttonsp.spriteName="rect_yidacheng";
			buttoncollider.enabled=false;
			break;
		}

	}

	void Start(){
		buttonsp.gameObject.SetActive(true);
		buttontex.gameObject.SetActive(false);
	}

}
