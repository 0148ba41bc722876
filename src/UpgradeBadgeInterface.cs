/*
 * Screen for raising the legion emblem level. It shows the same emblem beside the current and next
 * frame, a level line, and the next upgrade's cost from LegionSetting's Emblem table. Init builds
 * the view from a legion JSON reply; OnClickUpgrade sends UpEmblem, and on success change advances
 * the view one level, a message box appears, UserData cash drops by the reply's Cash and the
 * legion list is refreshed. Frame sprite names end in the level, which change reads back from the
 * last character. At the top level the cost line is cleared and the upgrade button is hidden.
 */
using UnityEngine;
using LitJson;

public class UpgradeBadgeInterface : MonoBehaviour
{

    private GameObject m_objTabControl;

    private GameObject m_objParent;

    public GameObject m_objButtonUpgrade;

    public GameObject m_objOldFrame;

    public GameObject m_objNewFrame;

    public GameObject m_objLine1;

    public GameObject m_objLine2;

    public GameObject m_objOldEmblem;

    public GameObject m_objNewEmblem;

    /// <summary>
    /// pic is the emblem sprite name shown on both sides. The top level is the Emblem table count
    /// plus 1: with 4 cost entries, level 5 hides the button and shows frame 5 on both sides.
    /// </summary>
    public void Init(JsonData res, GameObject parent, GameObject tabControl, string pic)
    {

        m_objParent = parent;

        m_objTabControl = tabControl;

        UISprite oldEmblem = m_objOldEmblem.GetComponent<UISprite>();
        oldEmblem.spriteName = pic;

        UISprite newEmblem = m_objNewEmblem.GetComponent<UISprite>();
        newEmblem.spriteName = pic;

        //change old and new frame
        UISprite oldFrame = m_objOldFrame.GetComponent<UISprite>();
        UISprite newFrame = m_objNewFrame.GetComponent<UISprite>();

        oldFrame.spriteName = "legion_frame0" + res["MyLegion"]["EmblemLevel"].ToString();
        DebugLog.Log(int.Parse(res["MyLegion"]["EmblemLevel"].ToString()));
        DebugLog.Log(Singleton<LegionSetting>.Instance.m_objData["Emblem"].Count);

        if (int.Parse(res["MyLegion"]["EmblemLevel"].ToString()) == Singleton<LegionSetting>.Instance.m_objData["Emblem"].Count + 1)
        {
            StringIDLabel label = m_objLine2.GetComponent<StringIDLabel>();
            label.stringID = string.Empty;
            label.text = string.Empty;

            label = m_objLine1.GetComponent<StringIDLabel>();
            label.stringID = "LegionUpToTop";

            m_objButtonUpgrade.SetActive(false);

            newFrame.spriteName = oldFrame.spriteName;

            return;
        }

        newFrame = m_objNewFrame.GetComponent<UISprite>();
        // Below the top, the new frame shows level plus 1, so EmblemLevel 2 gives legion_frame02
        // and legion_frame03.
        newFrame.spriteName = "legion_frame0" + (int.Parse(res["MyLegion"]["EmblemLevel"].ToString()) + 1).ToString();

        //change lines
        string[] paramList = new string[1];
        paramList[0] = res["MyLegion"]["EmblemLevel"].ToString();

        StringIDLabel label1 = m_objLine1.GetComponent<StringIDLabel>();
        label1.Format(paramList);

        string[] costParams = new string[4];
        // Costs are looked up with the current level as a string key, so the table needs an entry
        // for each level below the top.
        costParams[0] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][res["MyLegion"]["EmblemLevel"].ToString()]["Cash"].ToString();
        costParams[1] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][res["MyLegion"]["EmblemLevel"].ToString()]["Member"].ToString();
        costParams[2] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][res["MyLegion"]["EmblemLevel"].ToString()]["Contribute"].ToString();
        costParams[3] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][res["MyLegion"]["EmblemLevel"].ToString()]["Honor"].ToString();

        StringIDLabel label2 = m_objLine2.GetComponent<StringIDLabel>();
        label2.Format(costParams);
        // Only sprites from the ui_text atlas are resized to pixel-perfect size; the others keep
        // their layout size.
        UISprite[] sprites = gameObject.transform.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite.atlas.name != "ui_text") continue;
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Runs after a successful upgrade: the old frame takes the new frame's sprite, and the last
    /// character of that name is parsed as the new level. Levels must therefore be one digit; for
    /// example, legion_frame03 gives 3.
    /// </summary>
    void change()
    {
        //change old and new frame
        UISprite newFrame = m_objNewFrame.GetComponent<UISprite>();
        UISprite oldFrame = m_objOldFrame.GetComponent<UISprite>();

        oldFrame.spriteName = newFrame.spriteName;

        int level = int.Parse(oldFrame.spriteName.ToCharArray()[oldFrame.spriteName.Length - 1].ToString());

        // At the top level the new frame is left alone, and after the copy above it already equals
        // the old frame.
        if (level == Singleton<LegionSetting>.Instance.m_objData["Emblem"].Count + 1)
        {
            StringIDLabel label = m_objLine2.GetComponent<StringIDLabel>();
            label.stringID = string.Empty;
            label.text = string.Empty;

            label = m_objLine1.GetComponent<StringIDLabel>();
            label.stringID = "LegionUpToTop";

            m_objButtonUpgrade.SetActive(false);
            return;
        }
        newFrame.spriteName = "legion_frame0" + (level + 1).ToString();

        //change lines
        string[] paramList = new string[1];
        paramList[0] = level.ToString();

        StringIDLabel label1 = m_objLine1.GetComponent<StringIDLabel>();
        label1.Format(paramList);

        // The cost of the level reached, as in Init (the emblem levels' costs are keyed by the level
        // they leave; the top level has none).
        string[] costParams = new string[4];
        costParams[0] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][level.ToString()]["Cash"].ToString();
        costParams[1] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][level.ToString()]["Member"].ToString();
        costParams[2] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][level.ToString()]["Contribute"].ToString();
        costParams[3] = Singleton<LegionSetting>.Instance.m_objData["Emblem"][level.ToString()]["Honor"].ToString();

        StringIDLabel label2 = m_objLine2.GetComponent<StringIDLabel>();
        label2.Format(costParams);

    }

    #region 按钮响应
    private void OnClickBack()
    {
        // Shows again the screen passed to Init as parent before destroying this one.
        m_objParent.SetActive(true);

        Destroy(this.gameObject);

    }

    private void OnClickUpgrade()
    {
        HttpClient.Instance.Request("legion.php?do=UpEmblem", null, OnAckUpgrade);
        UISystem.Instance.ShowLoading(m_objTabControl);
    }
    #endregion

    #region response方法
    private void OnAckUpgrade(Response res)
    {
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.OnLoadOK(m_objTabControl);
            return;
        }
        change();
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox",
        delegate(GameObject layer)
        {
            Alpha_MsgBox messageBox = layer.GetComponent<Alpha_MsgBox>();
            messageBox.Init("LegionBadgeUpdated", "dialog_sclose");
        });            
        // Reply Data must include Cash, which is subtracted from the cached player cash; 1000 cash
        // with Cash 300 leaves 700.
        UserData.Instance.Info.Cash = UserData.Instance.Info.Cash - int.Parse(res.Data["Cash"].ToString());
        UserData.Instance.RequestLegionList();
    }
    #endregion
}
