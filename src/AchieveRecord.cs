/*
 * One achievement row in the list. AchieveIterface calls Init with a definition, then SetUserInfo
 * with the user's progress or null. These set the labels and a three-state look: not reached,
 * claimable, claimed. Only the claimable state turns on the row's button components. A claim sends
 * the row's id. The reply updates the local currency totals, shows a reward box, and redraws the
 * row from the returned achievement data or marks it claimed.
 */
using UnityEngine;
using LitJson;


public class AchieveRecord : MonoBehaviour
{
    private AchieveIterface parentctrl;
    public UILabel m_objRecordName;
    public UITexture m_objTex;
    public UILabel m_objContent;
    public UISprite m_objBackground;
    public UISprite m_objAwardSpr;
    public StringIDLabel m_points;
    public UILabel awardnumber;
    public UISprite m_objAwardText;
    /// <summary>
    /// The Num from the last SetUserInfo call; OnAckClimed uses it to redraw progress after a
    /// claim.
    /// </summary>
    private int firstnum;
    /// <summary>
    /// The AchievementId of the current definition; Init replaces it, so after a claim the next
    /// claim uses the new id.
    /// </summary>
    private string ThisId;

    public UILabel m_objAmount;
    /// <summary>
    /// The target Amount as a string, parsed whenever progress is compared with it.
    /// </summary>
    private string m_strAmount;
    public void Init(JsonData data, AchieveIterface ctrl)
    {

        ThisId = data["AchievementId"].ToString();
        parentctrl = ctrl;
        m_objRecordName.text = data["Name"].ToString();
        string content = data["Condition"].ToString();
        m_objContent.text = content;
        m_points.Format(data["Point"].ToString());
        // The picture is loaded through a callback, so the texture may appear after Init returns.
        ResourceSystem.Load(Common.GetAchievePicPath(data["AchievementId"].ToString()), (Object asset) =>
        {
            m_objTex.mainTexture = asset as Texture;
        });
        m_strAmount = data["Amount"].ToString();
        // The progress label is hidden when the target is "1", i.e. a one-step achievement.
        m_objAmount.gameObject.SetActive(data["Amount"].ToString() != "1");

        // A RewardType not listed here keeps the sprite the prefab already had.
        switch (data["RewardType"].ToString())
        {
            case "Cash":
                {
                    m_objAwardSpr.spriteName = "crash";
                    break;
                }
            case "Ticket":
                {
                    m_objAwardSpr.spriteName = "ticket";
                    break;
                }
            case "Coins":
                {
                    m_objAwardSpr.spriteName = "coin";
                    break;
                }
            case "Energy":
                {
                    m_objAwardSpr.spriteName = "power";
                    break;
                }
        }
        awardnumber.text = data["RewardValue"].ToString();
    }
    /// <summary>
    /// Only logs the pause state; it takes no other action for either value.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
    }

    void Update()
    {

    }

    public void SetUserInfo(JsonData data)
    {
        // Null means the user has no record for this achievement. It is drawn as "0/Amount" in the
        // not-reached state, and firstnum keeps its previous value.
        if (data != null)
        {
            firstnum = int.Parse(data["Num"].ToString());
            m_objAmount.text = data["Num"].ToString() + "/" + m_strAmount;
            // For example, Num 7 with Amount 5 is reached: RewardTag "1" means claimed; any other
            // value means claimable.
            if (int.Parse(data["Num"].ToString())>=int.Parse(m_strAmount))
            {
                if (data["RewardTag"].ToString() == "1")
                {
                    m_objBackground.spriteName = "Achieve_YLQ";
                    m_objAwardText.spriteName = "achieve_yilingqu";
                }
                else
                {
                    m_objBackground.spriteName = "Achieve_KLQ";
                    m_objAwardText.spriteName = "achieve_lingqu";
                    // Only the claimable state enables these components on the background's
                    // parent, so only those rows respond to clicks.
                    m_objBackground.transform.parent.GetComponent<UIButtonScale>().enabled = true;
                    m_objBackground.transform.parent.GetComponent<UIButtonOffset>().enabled = true;
                    m_objBackground.transform.parent.GetComponent<UIButtonMessage>().enabled = true;
                }
            }
            else
            {
                m_objBackground.spriteName = "Achieve_WDC";
                m_objAwardText.spriteName = "achieve_weida";
            }

        }
        else
        {
            m_objAmount.text = "0/" + m_strAmount;
            m_objBackground.spriteName = "Achieve_WDC";
            m_objAwardText.spriteName = "achieve_weida";
        }
        // Resizes the text sprite to its new image.
        m_objAwardText.MakePixelPerfect();
    }
    /// <summary>
    /// Request Type is always 1 here; the server's answer carries its own Type for the reward kind.
    /// </summary>
    void OnClimd()
    {
        UISystem.Instance.ShowLoading(gameObject);
        WWWForm form = new WWWForm();
        form.AddField("Type", 1);
        form.AddField("Id", ThisId);
        HttpClient.Instance.Request("achievement.php?do=GetUserAchievementReward", form, OnAckClimed);

    }

    void OnAckClimed(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        // On failure only the loading state is cleared; the row keeps its look and buttons.
        if (!res.Success)
            return;
        // Reward Type codes: "2" adds to Cash, "1" to Coins, "3" to Energy, "4" to Ticket. Each
        // shows a reward box with the matching icon. An unknown code changes no total and shows no
        // box.
        if (res.Data["Type"].ToString() == "2")
        {
            UserData.Instance.Info.Cash += int.Parse(res.Data["Num"].ToString());
            UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, (GameObject layer) =>
            {
                Slider_MsgBox box = layer.GetComponent<Slider_MsgBox>();
                box.Init("Coin_Brief");
                MessageBoxContent msgbctnt = box.m_pobjContent.GetComponent<MessageBoxContent>();

                // Values of five or more characters shift the icon further left, to -90 instead of
                // -60, so it clears the longer text; "12000" takes the -90 position.
                if (res.Data["Num"].ToString().Length >= 5)
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-90f, -19.13919f, -2.67041f);
                else
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-60f, -19.13919f, -2.67041f);

                msgbctnt.m_pobjLabelDiscp.text = " X  " + res.Data["Num"].ToString();
                msgbctnt.m_pobjSpriteIcon.spriteName = "icon_crash3";
            });
        }
        else if (res.Data["Type"].ToString() == "1")//金币
        {
            UserData.Instance.Info.Coins += int.Parse(res.Data["Num"].ToString());
            UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, (GameObject layer) =>
            {
                Slider_MsgBox box = layer.GetComponent<Slider_MsgBox>();
                box.Init("Coin_Brief");
                MessageBoxContent msgbctnt = box.m_pobjContent.GetComponent<MessageBoxContent>();

                if (res.Data["Num"].ToString().Length >= 5)
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-90f, -19.13919f, -2.67041f);
                else
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-60f, -19.13919f, -2.67041f);

                msgbctnt.m_pobjLabelDiscp.text = "  X  " + res.Data["Num"].ToString();
                msgbctnt.m_pobjSpriteIcon.spriteName = "gem.jpg";
            });
        }
        else if (res.Data["Type"].ToString() == "3")//体力
        {
            UserData.Instance.Info.Energy += int.Parse(res.Data["Num"].ToString());
            UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, (GameObject layer) =>
            {
                Slider_MsgBox box = layer.GetComponent<Slider_MsgBox>();
                box.Init("Coin_Brief");
                MessageBoxContent msgbctnt = box.m_pobjContent.GetComponent<MessageBoxContent>();

                if (res.Data["Num"].ToString().Length >= 5)
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-90f, -19.13919f, -2.67041f);
                else
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-60f, -19.13919f, -2.67041f);

                msgbctnt.m_pobjLabelDiscp.text = "  X  " + res.Data["Num"].ToString();

                msgbctnt.m_pobjSpriteIcon.spriteName = "power";
            });
        }
        else if (res.Data["Type"].ToString() == "4")//钻石
        {
            UserData.Instance.Info.Ticket += int.Parse(res.Data["Num"].ToString());
            UISystem.Instance.CreateMessageBox("CommonWindows/Slider_MsgBox", UISystem.Layer.Layer_MessageBox_High, (GameObject layer) =>
            {
                Slider_MsgBox box = layer.GetComponent<Slider_MsgBox>();
                box.Init("Coin_Brief");
                MessageBoxContent msgbctnt = box.m_pobjContent.GetComponent<MessageBoxContent>();

                if (res.Data["Num"].ToString().Length >= 5)
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-90f, -19.13919f, -2.67041f);
                else
                    msgbctnt.m_pobjSpriteIcon.transform.parent.localPosition = new Vector3(-60f, -19.13919f, -2.67041f);

                msgbctnt.m_pobjLabelDiscp.text = "  X  " + res.Data["Num"].ToString();

                msgbctnt.m_pobjSpriteIcon.spriteName = "cash.jpg";
            });
        }
        // A non-"0" Achievement field holds a definition-like object. It replaces this row's data
        // through Init. The buttons are disabled first, then enabled again only if the row is
        // still claimable.
        if (res.Data["Achievement"].ToString() != "0")
        {
            Init(res.Data["Achievement"], parentctrl);
            // Progress is redrawn with the Num saved before the claim, against the new object's
            // Amount.
            m_objAmount.text = firstnum + "/" + m_strAmount;
            m_objBackground.transform.parent.GetComponent<UIButtonScale>().enabled = false;
            m_objBackground.transform.parent.GetComponent<UIButtonOffset>().enabled = false;
            m_objBackground.transform.parent.GetComponent<UIButtonMessage>().enabled = false;
            // For example, firstnum 7 against a new Amount of 10 falls to the not-reached look.
            if (firstnum >= int.Parse(m_strAmount))
            {
                if (res.Data["Achievement"]["RewardTag"].ToString() == "1")
                {
                    m_objBackground.spriteName = "Achieve_YLQ";
                    m_objAwardText.spriteName = "achieve_yilingqu";
                }
                else
                {
                    m_objBackground.spriteName = "Achieve_KLQ";
                    m_objAwardText.spriteName = "achieve_lingqu";
                    m_objBackground.transform.parent.GetComponent<UIButtonScale>().enabled = true;
                    m_objBackground.transform.parent.GetComponent<UIButtonOffset>().enabled = true;
                    m_objBackground.transform.parent.GetComponent<UIButtonMessage>().enabled = true;
                }
            }
            else
            {
                m_objBackground.spriteName = "Achieve_WDC";
                m_objAwardText.spriteName = "achieve_weida";
            }


        }
        else
        {
            // A "0" Achievement field leaves the row claimed, with all buttons off.
            m_objBackground.spriteName = "Achieve_YLQ";
            m_objAwardText.spriteName = "achieve_yilingqu";
            m_objBackground.transform.parent.GetComponent<UIButtonScale>().enabled = false;
            m_objBackground.transform.parent.GetComponent<UIButtonOffset>().enabled = false;
            m_objBackground.transform.parent.GetComponent<UIButtonMessage>().enabled = false;
        }
            m_objAwardText.MakePixelPerfect();
            // Local totals were already raised above; this also asks for fresh user info.
            UserData.Instance.RequestUserInfo();
    }
}
