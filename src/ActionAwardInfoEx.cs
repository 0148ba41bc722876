/*
 * Shows one welfare award row and lets the player claim it. Init reads a JSON award record, picks
 * an icon and caption by its WelfareType, and sets the claim button's look from a status code. A
 * tap on the enabled button posts the record's Id, plus a numeric type derived from the row's
 * category string, to the server. The reply handler hides the effect, asks the owning
 * SevenInterface to reload and refreshes user info. It then opens a message box describing the
 * reward. The claim, reply and card-detail handlers all read the record and category that Init
 * stores, so Init must run before any of them.
 */
using UnityEngine;
using LitJson;
using IFacebook;

public class ActionAwardInfoEx : MonoBehaviour {
    public UISprite             m_objSpriteHeader;          //标志
    public UITexture            m_objTexHeader;

    public UIButtonMessage labbuttonmessage;
    public StringIDLabel        m_strAward;                 //描述
    public UILabel m_strDate;

    public Collider buttoncollider;
    public UISprite buttonsp;
    public UITexture buttontex;

    public Transform stars;//星级

    private JsonData dataall;//用于气泡显示id
    private string atypeall;//用于点击领取发包
    /// <summary>
    /// Owner whose ReLoad is called after a successful claim; it is set only by Init.
    /// </summary>
    private SevenInterface m_father;

    public Texture _yiliangqu;
    public Texture _keliangqu;
    public Texture _weidacheng;

    public GameObject _effect;

    private bool isclkck = false;//点击领取防止多次点击

    /// <summary>
    /// Shared by every row; a successful RegWelfare claim sets it to "b", and nothing in this class
    /// sets it back.
    /// </summary>
    public static string reglingqu="a";

    /// <summary>
    /// Expects WelfareType and Content in data, plus Name for types 3, 4 and 5 and WelfareId for
    /// types 1 and 2. The index i is not read here. A WelfareType outside 1 to 5 only sets the
    /// button and the date label.
    /// </summary>
    public void Init(JsonData data, int i,string atype,int get,SevenInterface father)
    {
        string type = data["WelfareType"].ToString();
        string[] param = new string[1];
        dataall = data;
        atypeall = atype;
        m_father=father;

        // The status is passed on unchanged, so a value other than 0, 1 or 2 leaves the button as
        // the prefab set it.
        ChangeButtonSta(get);//更改按钮状态

        //1英雄; 2符石; 3钻石; 4灵石; 5经验药剂
        if (type == "4")
        {
            m_objSpriteHeader.spriteName = "gem.jpg";
            // The sprite's parent is activated as well, since a child of an inactive object stays
            // hidden.
            m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
            param[0] = data["Name"].ToString();
            m_strAward.text = data["Name"].ToString();
            m_objSpriteHeader.gameObject.SetActive(true);
        }
        else if (type == "5")
        {
            m_objSpriteHeader.spriteName = "icon_crash3";
            m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
            m_strAward.text = data["Name"].ToString();
            m_objSpriteHeader.gameObject.SetActive(true);
        }
        else if (type == "3")
        {
            m_objSpriteHeader.spriteName = "cash.jpg";
            m_objSpriteHeader.transform.parent.gameObject.SetActive(true);
            m_strAward.text = data["Name"].ToString();
            m_objSpriteHeader.gameObject.SetActive(true);
        }
        else if (type == "1")
        {
            // The card portrait loads through a callback that may run after Init returns; a null
            // result only logs, leaving the texture empty.
            ResourceSystem.Load(Common.GetCardHeadPath(data["WelfareId"].ToString()), delegate(Object texture)
            {
                m_objTexHeader.mainTexture = texture as Texture;
                if (m_objTexHeader.mainTexture == null)
                {
                    DebugLog.Log("header pic " + data["WelfareId"].ToString() + " is Null");
                }
            });
            CardInfo card = Singleton<CardDataBase>.Instance.GetCardForID(data["WelfareId"].ToString());
            // A card missing from the database shows no stars and an empty name; stars needs at
            // least card.Star children.
            for (int j = 0; card != null && j < card.Star; j++)
            {
                stars.GetChild(j).gameObject.SetActive(true);
            }
            // Only the hero branch enables this message component, so the other types keep
            // whatever the prefab set.
            labbuttonmessage.enabled = true;
            if (card != null)
            {
                param[0] = card.CardName;

            }
            else
            {
                param[0] = string.Empty;

            }
            m_objTexHeader.gameObject.SetActive(true);
            // With WelfareNum 3 and card name Name the caption reads "Name X3"; without the key
            // the count shown is 1.
            if (data.Contains("WelfareNum"))
            {
                m_strAward.text = param[0] + " X" + data["WelfareNum"].ToString();
            }
            else
            {
                m_strAward.text = param[0] + " X1";
            }


        }
        else if (type == "2")
        {
            ResourceSystem.Load(Common.GetRuneImgPath(data["WelfareId"].ToString()), delegate(Object texture)
            {
                m_objTexHeader.mainTexture = texture as Texture;
                if (m_objTexHeader.mainTexture == null)
                {
                    DebugLog.Log("header pic " + data["WelfareId"].ToString() + " is Null");
                }
            });
            RuneInfo rune = Singleton<RuneDataBase>.Instance.GetRuneForID(data["WelfareId"].ToString());

            m_objTexHeader.gameObject.SetActive(true);
            param[0] = rune != null ? rune.RuneName : string.Empty;
            // Rune rows use the localized activity5 template with the rune name as its only
            // argument, while types 3 to 5 show the record's Name directly.
            m_strAward.stringID = "activity5";
            m_strAward.Format(param);
        }
        


        // Content goes into the date label for every type, including unknown ones.
        m_strDate.text = data["Content"].ToString();
    }

    /// <summary>
    /// Only logs the pause state; both branches end without further work.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
    }

    /// <summary>
    /// The loading overlay is shown before the isclkck check, so a second tap while a request is
    /// pending shows it again but sends nothing. A TimeWelfare row with Id 12 posts id=12, type=4;
    /// any category other than TimeWelfare or LoginWelfare sends type 0.
    /// </summary>
    public void OnClaimClikc()
    {
        UISystem.Instance.ShowLoading(this.gameObject);
        if (!isclkck)
        {
            int type = 0;
            var form = new WWWForm();
            form.AddField("id", int.Parse(dataall["Id"].ToString()));
            if (atypeall == "TimeWelfare")
                type = 4;
            else if (atypeall == "LoginWelfare")
                type = 5;
            form.AddField("type",type);
            // Set before the request so only one claim is in flight; the reply handler clears it
            // only on failure, so after a success it stays set.
            isclkck = true;
            HttpClient.Instance.Request("shop.php?do=RecieveAward", form, OnAckGetSignAward);
        }
    }

    private void OnAckGetSignAward(Response res)
    {
        UISystem.Instance.OnLoadOK(this.gameObject);
        // On a network or server failure the panel is closed through Backward and the guard is
        // cleared, so the row can be claimed again.
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(this.gameObject);
            isclkck = false;
            return;
        }
   
        // These static flags are read when other panels open; ActionAwardInterface and
        // ActivityInterface both check SevenInterface.m_isEffect to show or hide the seven-day
        // button effect.
        if (atypeall == "TimeWelfare")
        {
            UserInfoNotice.m_bIsEffect = false;
        }            
        SevenInterface.m_isEffect = false;
        _effect.SetActive(false);
        
        // The owner rebuilds its rows; apart from the effect, this row's button is not changed
        // here.
        m_father.ReLoad();
        UISystem.Instance.OnLoadOK(this.gameObject);
        UserData.Instance.RequestUserInfo();

        int type;
        // The message box is picked by WelfareType, and types outside 1 to 5 show none. Types 1
        // and 2 copy the texture loaded in Init, so if that load has not finished the box gets
        // whatever mainTexture holds then.
        type = int.Parse(dataall["WelfareType"].ToString());//物品奖励类型
        switch (type)
        {
            case 1:
                UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
                {
                    Slider_MsgBox msgBox = layer.GetComponent<Slider_MsgBox>();
                    msgBox.Init("Coin_Brief");
                    MessageBoxContent messageBoxContent = msgBox.m_pobjContent.GetComponent<MessageBoxContent>();
                    // Hero rewards show a count, defaulting to X1 as in Init.
                    if (dataall.Contains("WelfareNum"))
                    {
                        messageBoxContent.m_pobjLabelDiscp.text = dataall["Name"].ToString() +" X"+ dataall["WelfareNum"].ToString();
                    }
                    else
                    {
                        messageBoxContent.m_pobjLabelDiscp.text = dataall["Name"].ToString() + " X1";
                    }
                    messageBoxContent.m_pobjTextureIcon.mainTexture = m_objTexHeader.mainTexture;
                    messageBoxContent.m_pobjSpriteIcon.enabled = false;

                });
                break;
            case 3:
                UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
                {
                    Slider_MsgBox msgBox = layer.GetComponent<Slider_MsgBox>();
                    msgBox.Init("Coin_Brief");
                    MessageBoxContent messageBoxContent = msgBox.m_pobjContent.GetComponent<MessageBoxContent>();
                    messageBoxContent.m_pobjLabelDiscp.text = dataall["Name"].ToString();
                    messageBoxContent.m_pobjSpriteIcon.spriteName = "cash.jpg";

                });
                break;
            case 4:
                UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
                {
                    Slider_MsgBox msgBox = layer.GetComponent<Slider_MsgBox>();
                    msgBox.Init("Coin_Brief");
                    MessageBoxContent messageBoxContent = msgBox.m_pobjContent.GetComponent<MessageBoxContent>();
                    messageBoxContent.m_pobjLabelDiscp.text = dataall["Name"].ToString();
                    messageBoxContent.m_pobjSpriteIcon.spriteName = "gem.jpg";

                });
                break;
            case 5:
                UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
                {
                    Slider_MsgBox msgBox = layer.GetComponent<Slider_MsgBox>();
                    msgBox.Init("Coin_Brief");
                    MessageBoxContent messageBoxContent = msgBox.m_pobjContent.GetComponent<MessageBoxContent>();
                    messageBoxContent.m_pobjLabelDiscp.text = dataall["Name"].ToString();
                    messageBoxContent.m_pobjSpriteIcon.spriteName = "icon_crash3";

                });
                break;
            case 2:
                UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
                {
                    Slider_MsgBox msgBox = layer.GetComponent<Slider_MsgBox>();
                    msgBox.Init("Coin_Brief");
                    MessageBoxContent messageBoxContent = msgBox.m_pobjContent.GetComponent<MessageBoxContent>();

                    messageBoxContent.m_pobjLabelDiscp.text = dataall["Name"].ToString();
                    messageBoxContent.m_pobjTextureIcon.mainTexture = m_objTexHeader.mainTexture;
                    messageBoxContent.m_pobjSpriteIcon.enabled = false;

                });
                break;
        }

        if (atypeall == "RegWelfare")
        {
            reglingqu = "b";
        }
    }

    /// <summary>
    /// Passes the level, evolution, skill and wash values only when all of those keys are present,
    /// and otherwise only the card id. The third argument is passed as 0.
    /// </summary>
    void OnCardButtonClick()
    {
        if (dataall.Contains("SkillNew") && dataall.Contains("CardLevel") && dataall.Contains("Evolution") && dataall.Contains("WashTime") && dataall.Contains("SkillNew"))
        {
            TiptopCardDetails.CreateBaseCardID(dataall["WelfareId"].ToString(), int.Parse(dataall["CardLevel"].ToString()), 0,  int.Parse(dataall["Evolution"].ToString()), int.Parse(dataall["SkillNew"].ToString()), int.Parse(dataall["WashTime"].ToString()));
        }
        else
        {
            TiptopCardDetails.CreateBaseCardID(dataall["WelfareId"].ToString());
        }

    }

    /// <summary>
    /// States 0 and 2 disable the collider and hide the effect and differ only in sprite. State 1
    /// enables both. Any other value changes nothing.
    /// </summary>
    public void ChangeButtonSta(int sta)//更改按钮状态
    {
        if (sta == 0)
        {
            _effect.SetActive(false);
            buttonsp.spriteName = "rect_weiwancheng";
            buttoncollider.enabled = false;
        }
        else if (sta == 1)
        {
            buttonsp.spriteName = "rect_kelingqu";
            buttoncollider.enabled = true;
            _effect.SetActive(true);
        }
        else if (sta == 2)
        {
            _effect.SetActive(false);
            buttonsp.spriteName = "rect_yidacheng";
            buttoncollider.enabled = false;
        }
    }

    /// <summary>
    /// Always shows the sprite button and hides the texture variant, so buttontex is not made
    /// visible anywhere in this class.
    /// </summary>
    void Start()
    {
        buttonsp.gameObject.SetActive(true);
        buttontex.gameObject.SetActive(false);
    }
}
