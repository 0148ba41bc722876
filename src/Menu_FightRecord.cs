/*
 * Fight record screen. Menu_FightRecord requests the record list, shows the first entry as the
 * player's own summary and builds one FightRecord row for each remaining entry in a grid. Rows
 * report clicks back through SelectRecord, which keeps a single selected row by resetting the
 * previous row's background. The selection drives the battle and friend-request buttons, and a
 * class picker filters rows by their Type string. After a battle the list is torn down and fetched
 * again through the same reply handler.
 */
using UnityEngine;
using System;
/// <summary>
/// One row of the record list. It keeps its JSON entry for Uid, Type and Url lookups, so Init must
/// run before any getter or click handler.
/// </summary>
public class FightRecord : MonoBehaviour
{
    public UISprite m_objBackground;
    public UILabel m_labelTime;
    public UILabel m_labelName;
    public UILabel m_labelLevel;
    public UILabel m_labelRate;
    public UILabel m_labelCnt;
    public UITexture m_objHeaderTex;
    public BoxCollider m_objBigCollider;
    public BoxCollider m_objSmallCollider;
    public UISprite m_objBattleResult;
    public StringIDLabel m_objRecordType;

    private LitJson.JsonData m_JsData;
    private Menu_FightRecord m_objInterfaceScript;
    
 
    public string GetUid()
    {
        return m_JsData["Uid"].ToString();
    }

    public string GetRecordType()
    {
        return m_JsData["Type"].ToString();
    }

    /// <summary>
    /// Fills the row from one FightRecords entry; the keys Time, NickName, Level, Total, Win,
    /// Avatar, Sex, IsWin and Type are all read and must be present.
    /// </summary>
    public void Init(LitJson.JsonData data, Menu_FightRecord script)
    {
        m_JsData = data;
        m_objInterfaceScript = script;

        m_labelTime.text = Common.GetTime(data["Time"].ToString()).ToString();
        m_labelName.text = data["NickName"].ToString();
        m_labelLevel.text = "Level." + data["Level"].ToString();
        // A zero Total shows -- instead of dividing by zero. Otherwise the rate is a truncated
        // integer percent: 2 wins of 3 gives 200/3 = 66%.
        if (int.Parse(data["Total"].ToString()) == 0)
            m_labelRate.text = "--";
        else
            m_labelRate.text = (int.Parse(data["Win"].ToString()) * 100 / int.Parse(data["Total"].ToString())).ToString() + "%";
        m_labelCnt.text = data["Total"].ToString();
        // The head texture arrives later and is assigned when ResourceSystem.Load calls back.
        ResourceSystem.Load(Common.GetCardHeadPath(data["Avatar"].ToString(), data["Sex"].ToString()), (UnityEngine.Object asset) =>
        {
            m_objHeaderTex.mainTexture = asset as UnityEngine.Texture;
        });
        // Only a win changes the result sprite; for other results the prefab's sprite stays.
        if (data["IsWin"].ToString() == "1")
        {
            m_objBattleResult.spriteName = "win";
        }

        // Type "2" gets the Label_pwz text and any other type gets Label_ziqc. These keys match
        // entries 2 and 1 of Menu_FightRecord's class list, whose index the filter compares with
        // Type.
        if (data["Type"].ToString() == "2")
        {
            m_objRecordType.stringID = string.Empty;
            m_objRecordType.text = LanguageSystem.Instance.IDTable.GetUIString("Label_pwz");
        }
        else
        {
            m_objRecordType.stringID = string.Empty;
            m_objRecordType.text = LanguageSystem.Instance.IDTable.GetUIString("Label_ziqc");

        }
    
        // Sprites from the ui_text atlas are resized to their pixel size; all others are skipped.
        UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite.atlas.name != "ui_text")
            {
                continue;
            }
            sprite.MakePixelPerfect();
        }
    }
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
        else
        {
        }
    }

    void Update()
    {
        // Each frame the big collider is sized to the background's scale plus 20 in height and
        // centered at half the width and y 10. For example, a 400 by 80 background gives size 400
        // by 100 and center (200, 10). The small collider's x center is set to half its own width.
        m_objBigCollider.size = new Vector3(m_objBackground.transform.localScale.x, m_objBackground.transform.localScale.y + 20, m_objBigCollider.size.z);
        m_objBigCollider.center = new Vector3(m_objBackground.transform.localScale.x / 2, 10, m_objBigCollider.center.z);

        m_objSmallCollider.center = new Vector3(m_objSmallCollider.size.x/2, m_objSmallCollider.center.y, m_objSmallCollider.center.z);
    }

    /// <summary>
    /// Called by Menu_FightRecord.SelectRecord when another row is selected, to restore the
    /// unselected background.
    /// </summary>
    public void Cancel()
    {
        m_objBackground.spriteName = "bar11";
    }

    /// <summary>
    /// Selects this row first, then opens the battle layer to play the recording at the entry's
    /// Url.
    /// </summary>
    void OnClickPlay()
    {
        OnClickRecord();

        UISystem.Instance.CreateLayer("Battle/BattleGround", (GameObject layer) =>
        {
            BattleGround battleground = layer.GetComponent<BattleGround>();
            battleground.StartStageRecord(m_JsData["Url"].ToString(), OnBattleResult);
        });
    }

    void OnBattleResult(bool bWin, LitJson.JsonData result)
    {
    }

    /// <summary>
    /// Highlights this row and hands it to the parent, which resets the row selected before.
    /// </summary>
    void OnClickRecord()
    {
        m_objBackground.spriteName = "background2";
        m_objInterfaceScript.SelectRecord(this);
    }

}

public class Menu_FightRecord : MonoBehaviour
{
    public UITexture m_objHeaderTex;
    public UILabel m_objName;
    public UILabel m_objLevel;
    public UILabel m_objRate;
    public UILabel m_objCnt;

    public UIDraggablePanel m_objDraagablePanel;
    public GameObject m_objFightRecord;
    public UIGrid m_objGrids;

    /// <summary>
    /// The one highlighted row, or null; it is set only through SelectRecord and cleared in
    /// OnBattleResult.
    /// </summary>
    private FightRecord m_objSelectRecord;
    /// <summary>
    /// Picker entries by index: 0 shows all rows, while 1 and 2 show the rows whose Type equals
    /// that index.
    /// </summary>
    private string[] m_strRecordClass;

    /// <summary>
    /// Rows built from entries 1 onward of the last reply; null before the first load and while a
    /// reload is pending.
    /// </summary>
    FightRecord[] m_objRecords;

    void OnLoad(UISystem.LoadOperation op)
    {
        m_strRecordClass = new string[3];
        m_strRecordClass[0] = "Label_all";   
        m_strRecordClass[1] = "Label_ziqc";
        m_strRecordClass[2] = "Label_pwz";

        // The pending load is ended by OnLoadOK in OnAckGetFightRecords.
        op.bInLoading = true;
        HttpClient.Instance.Request("record.php?do=GetFightRecord", null, OnAckGetFightRecords);
    }

    void OnAckGetFightRecords(Response res)
    {
        // Loading ends before the result check; a failed fetch closes the screen.
        UISystem.Instance.OnLoadOK(this.gameObject);
        if (res.NetError || !res.Success)
        {
            UISystem.Instance.Backward(this.gameObject);
            return;
        }
        // Clears the selection and resets the highlighted row's background before the rows are
        // replaced.
        SelectRecord(null);

        // Entry 0 is the player's own summary, so the reply must hold at least one entry; the rate
        // follows the same zero-Total rule as FightRecord.Init.
        m_objName.text = res.Data["FightRecords"][0]["NickName"].ToString();
        m_objLevel.text = "Level." + res.Data["FightRecords"][0]["Level"].ToString();
        if (int.Parse(res.Data["FightRecords"][0]["Total"].ToString()) == 0)
            m_objRate.text = "--";
        else
            m_objRate.text = (int.Parse(res.Data["FightRecords"][0]["Win"].ToString()) * 100 / int.Parse(res.Data["FightRecords"][0]["Total"].ToString())).ToString() + "%";
        m_objCnt.text = res.Data["FightRecords"][0]["Total"].ToString();
        ResourceSystem.Load(Common.GetCardHeadPath(res.Data["FightRecords"][0]["Avatar"].ToString(), res.Data["FightRecords"][0]["Sex"].ToString()), (UnityEngine.Object asset) =>
        {
            m_objHeaderTex.mainTexture = asset as UnityEngine.Texture;
        });

        // Destroy takes effect only at the end of the frame, so DetachChildren removes the old
        // rows from the grid at once and Reposition below lays out only the new ones.
        if (m_objRecords != null)
        {
            for (int i = 0; i < m_objRecords.Length; ++i)
            {
                UnityEngine.Object.Destroy(m_objRecords[i].gameObject);
            }
            m_objRecords = null;
            m_objGrids.gameObject.transform.DetachChildren();
        }

        // One row for each entry after the summary: 6 entries give 5 rows, named 000000 to 000004
        // from their zero-padded index.
        m_objRecords = new FightRecord[res.Data["FightRecords"].Count - 1];
        for (int i = 1; i < res.Data["FightRecords"].Count; ++i)
        {
            m_objRecords[i - 1] = (UnityEngine.Object.Instantiate(m_objFightRecord) as GameObject).GetComponent<FightRecord>();
            m_objRecords[i - 1].gameObject.transform.parent = m_objGrids.transform;
            m_objRecords[i - 1].gameObject.transform.localPosition = new Vector3(0, 0, 0);
            m_objRecords[i - 1].gameObject.transform.localScale = Vector3.one;
            m_objRecords[i - 1].gameObject.name = (i - 1).ToString("000000");

            m_objRecords[i - 1].Init(res.Data["FightRecords"][i], this);
        }
        m_objGrids.Reposition();

        // Scrolls the panel back to the top and lays the grid out again.
        RefreshList();

        // Same ui_text pixel-perfect pass as in FightRecord.Init, run over the whole screen.
        UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite.atlas.name != "ui_text")
            {
                continue;
            }
            sprite.MakePixelPerfect();
        }

    }

    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
        if (pause)
        {
            return;
        }
        else
        {
        }
    }

    /// <summary>
    /// Selecting the current row again does nothing, so it keeps its highlight. Otherwise the
    /// previous row is reset through Cancel and the new one is stored; passing null just clears the
    /// selection.
    /// </summary>
    public void SelectRecord(FightRecord record)
    {
        if (record == m_objSelectRecord)
            return;

        if (m_objSelectRecord != null)
        {
            m_objSelectRecord.Cancel();
        }

        m_objSelectRecord = record;
    }

    void RefreshList()
    {
        m_objDraagablePanel.ResetPosition();
        m_objGrids.Reposition();
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(this.gameObject);
    }

    /// <summary>
    /// Needs a selected row, or else shows the Record_to box; it starts a free battle against the
    /// selected row's Uid with OnBattleResult as the callback.
    /// </summary>
    void OnClickBattle()
    {
        if (m_objSelectRecord == null)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
            {
                Alpha_MsgBox msgbox = layer.GetComponent<Alpha_MsgBox>();
                msgbox.Init("Record_to", "dialog_sclose");
            });
            return;
        }

        UISystem.Instance.CreateLayer("Battle/BattleGround", (GameObject layer) =>
        {
            BattleGround battleground = layer.GetComponent<BattleGround>();
            battleground.StartFreeBattle(OnBattleResult, m_objSelectRecord.GetUid(), false);
        });
    }

    void OnBattleResult(bool bWin, LitJson.JsonData result)
    {
        // After a battle the selection is dropped and the rows are destroyed, then the list is
        // fetched again. The ack's OnLoadOK ends ShowLoading, and the ack skips its own teardown
        // because m_objRecords is already null.
        m_objSelectRecord = null;
        if (m_objRecords != null)
        {

            for (int i = 0; i < m_objRecords.Length; ++i)
            {
                UnityEngine.Object.Destroy(m_objRecords[i].gameObject);
            }
            m_objRecords = null;
            m_objGrids.gameObject.transform.DetachChildren();
        }
        HttpClient.Instance.Request("record.php?do=GetFightRecord", null, OnAckGetFightRecords);
        UISystem.Instance.ShowLoading(this.gameObject);
    }

    void OnClickFriendApply()
    {
        // Needs a selected row; its Uid is sent as FUid and loading shows until OnAckFriendApply.
        if (m_objSelectRecord == null)
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
            {
                Alpha_MsgBox msgbox = layer.GetComponent<Alpha_MsgBox>();
                msgbox.Init("Record_Friend", "dialog_sclose");
            });
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("FUid", m_objSelectRecord.GetUid());
        HttpClient.Instance.Request("friend.php?do=Apply", form, OnAckFriendApply);
        UISystem.Instance.ShowLoading(this.gameObject);
    }

    void OnAckFriendApply(Response res)
    {
        // Loading is ended first; a failed reply returns with no message.
        UISystem.Instance.OnLoadOK(this.gameObject);
        if (!res.Success || res.NetError)
            return;

        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", (GameObject layer) =>
        {
            Alpha_MsgBox msgbox = layer.GetComponent<Alpha_MsgBox>();
            msgbox.Init("已发送好友申请", "dialog_sclose");
        });
    }

    void OnClickClass()
    {
        // Opens the picker with the three class keys and index 0 preselected; a choice calls
        // OnClickRecordClass with that index.
        UISystem.Instance.CreateMessageBox("CommonWindows/SelectGroup", (GameObject layer) =>
        {
            SelectGroup select = layer.GetComponent<SelectGroup>();
            for (int i = 0; i < m_strRecordClass.Length; ++i)
            {
                select.AddElement(m_strRecordClass[i], i);
            }
            select.setSelectElement(0);
            select.ShowGroup(new SelectGroup.OnClickElement(OnClickRecordClass));
        });
    }

    void OnClickRecordClass(int id)
    {
        // Shows the rows whose Type string equals the chosen id, or every row for id 0, and hides
        // the rest; id 2 keeps rows of Type "2". The rows must already have been built.
        for (int i = 0; i < m_objRecords.Length; ++i)
        {
            if ((id == 0) || m_objRecords[i].GetRecordType() == id.ToString())
            {
                m_objRecords[i].gameObject.SetActive(true);
            }
            else
            {
                if (m_objRecords[i].GetRecordType() != id.ToString())
                {
                    m_objRecords[i].gameObject.SetActive(false);
                }
            }
        }
        // RefreshList runs on the next tick through GameClient.NextTick rather than at once.
        GameClient.Instance.NextTick(new Callback(RefreshList));
    }
}
