/*
 * Fills one reward row from a JSON record: it loads the card's head texture, shows the card name,
 * turns on one star child per card star, and picks a sprite and button collider state from the
 * Status field. Init keeps the Id and Status so that getClick sends a claim request only while the
 * state is "1". A successful reply then switches the row to the Status "2" look.
 */
using UnityEngine;
using LitJson;

public class AwardTechInfo : MonoBehaviour
{

    public UISprite m_objSpriteGet;

    public UITexture m_objTexHeader;

    public StringIDLabel m_strDate;

    public StringIDLabel m_strAward;

    public Transform stars;

    LegionTechnologyInterface father;

    JsonData dataall;
    /// <summary>
    /// Expects the keys Id, Status, CardId and Text in data, and the i argument is not read. Star
    /// children are only switched on and never off, so stars needs at least info.Star children, and
    /// any child already active in the prefab stays shown.
    /// </summary>
    public void Init(JsonData data, int i, LegionTechnologyInterface father)
    {
        dataall = data;
        this.father = father;

        m_AwardID = data["Id"].ToString();
        m_AwardState = data["Status"].ToString();

        Debug.Log("============" + data["CardId"].ToString());
        // The header texture is assigned inside the load callback rather than here, so
        // m_objTexHeader must still exist when the callback runs.
        ResourceSystem.Load(
            Common.GetCardHeadPath(data["CardId"].ToString()),
            delegate(UnityEngine.Object texture)
            {
                m_objTexHeader.mainTexture = texture as Texture;
            });
        string[] paramList = new string[1];
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(data["CardId"].ToString());
        // With no matching card the name label is set to the empty string and no star is shown.
        if (info != null)
        {
            paramList[0] = info.CardName;
            for (int star = 0; star < info.Star; star++)
            {
                stars.GetChild(star).gameObject.SetActive(true);
            }
        }
        else
        {
            paramList[0] = string.Empty;
        }
        m_strAward.text = paramList[0];
        m_strDate.text = data["Text"].ToString();

        // Status "0" and "2" disable the parent button's collider so the row can't be clicked, and
        // only "1" enables it. Any other value leaves both the sprite and the collider as the
        // prefab had them.
        if (data["Status"].ToString() == "0")
        {
            m_objSpriteGet.spriteName = "rect_weiwancheng";
            m_objSpriteGet.transform.parent.collider.enabled = false;
        }
        else if (data["Status"].ToString() == "1")
        {
            m_objSpriteGet.spriteName = "rect_kelingqu";
            m_objSpriteGet.transform.parent.collider.enabled = true;
        }
        else if (data["Status"].ToString() == "2")
        {
            m_objSpriteGet.spriteName = "rect_yidacheng";
            m_objSpriteGet.transform.parent.collider.enabled = false;
        }
    }
    private void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);

        if (pause)
        {
            return;
        }
    }
    void OnLeftClick()
    {
        // Reads dataall, so Init must have run before the row is clicked.
        TiptopCardDetails.CreateBaseCardID(dataall["CardId"].ToString(), null, null, null, false);
    }
    #region 领取
    private string m_AwardID;
    private string m_AwardState;

    /// <summary>
    /// Only a claimable reward sends the request; a successful claim marks it claimed.
    /// </summary>
    private void getClick()
    {
        if (m_AwardState != "1")
        {
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("Id", m_AwardID);
        HttpClient.Instance.Request("legion.php?do=Award", form, getAwardHandle);
        UISystem.Instance.ShowLoading(this.gameObject);
    }

    /// <summary>
    /// The loading indicator is cleared before the error check, so it is removed on failure too.
    /// Setting m_AwardState to "2" makes any later getClick return early.
    /// </summary>
    private void getAwardHandle(Response res)
    {
        UISystem.Instance.OnLoadOK(this.gameObject);

        if (res.NetError || !res.Success)
        {
            DebugLog.Log("agree friend apply failure");
            return;
        }

        m_objSpriteGet.spriteName = "rect_yidacheng";
        m_objSpriteGet.transform.parent.collider.enabled = false;
        m_AwardState = "2";
    }
    #endregion

}
