/*
 * Drives one floor of a maze stage. Init looks up the stage's map, sets the title sprite, and asks
 * the server for the floor's data. OnGetMaze derives the counts from that reply and hands the data
 * to Maze. DownStairs and UpStairs move one floor by calling Init again, bounded by 1 and the
 * server's TotalLayer. RaiseTreasure and RaiseMob update the counters as items are taken.
 */
using UnityEngine;
using System;
using LitJson;

public class MazeShow : MonoBehaviour
{
    public Maze         m_pobjMaze;

    public UISprite m_pobjName;
    public UILabel  m_pobjLabelFloor;
    public UILabel  m_pobjLabelTreasure;
    public UILabel  m_pobjLabelMob;

    private string  m_strStageID;
    public string StageID { get { return m_strStageID; } }

    private string  m_strMapID;
    public string MapID
    {
        get { return m_strMapID; }
    }

    private Int32   m_n32Floor;
    public Int32 Floor
    {
        get { return m_n32Floor; }
    }

    /// <summary>
    /// Read from the latest server reply on each access, so it is only valid after OnGetMaze has
    /// stored the data.
    /// </summary>
    public Int32 FloorMax
    {
        get { return Int32.Parse(m_pobjMazeData["TotalLayer"].ToString()); }
    }

    private Int32 m_n32TreasureCount;
    public Int32 TreasureCount
    {
        get { return m_n32TreasureCount; }
        set { m_n32TreasureCount = value; }
    }

    private Int32 m_n32TreasureMax;
    public Int32 TreasureMax
    {
        get { return m_n32TreasureMax; }
    }
        
    private Int32 m_n32MobCount;
    public Int32 MobCount
    {
        get { return m_n32MobCount; }
        set { m_n32MobCount = value; }
    }

    private Int32 m_n32MobMax;
    public Int32 MobMax
    {
        get { return m_n32MobMax; }
    }

    /// <summary>
    /// Uses exact equality, so a count above the maximum does not read as all collected.
    /// </summary>
    public bool AllTreasureGot { get { return TreasureCount == TreasureMax; } }
    public bool AllMobSlain { get { return MobCount == MobMax; } }

    private JsonData m_pobjMazeData;
    /// <summary>
    /// Tells Maze which way the player arrived, set by the last stair call; true before any move.
    /// </summary>
    private bool m_bUpStairs = true;

    public void Init(string stageID, Int32 layer)
    {
        m_strStageID = stageID;

        MapDataBase.StageData stageData = MapDataBase.Instance.GetStageData(stageID);
        m_strMapID = stageData.MapID;
        m_n32Floor = layer;
        // Rank is shown 1-based: map "3" with Rank 0 gives sprite "Crossing3_1".
        m_pobjName.spriteName = "Crossing" + m_strMapID + "_" + (stageData.Rank + 1);
        UserData.Instance.TowerName = m_strMapID + "_" + (stageData.Rank + 1);
        UISystem.Instance.ShowLoading(gameObject);

        WWWForm form = new WWWForm();
        // The map id, not the stage id, is sent as MapStageId.
        form.AddField("MapStageId",m_strMapID);
        form.AddField("Layer", layer);
        HttpClient.Instance.Request("maze.php?do=Info", form, OnGetMaze);
    }

    void OnLoad(UISystem.LoadOperation op)
    {
        // Keeps the screen in loading state until OnGetMaze calls OnLoadOK.
        op.bInLoading = true;
    }

    void OnTestLogin()
    {
        Init("13", 1);
    }

    void OnGetMaze(Response ret)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (!ret.Success)
        {
            UISystem.Instance.Backward(gameObject);
            return;
        }

        m_pobjMazeData = ret.Data;
        m_n32TreasureMax    = Int32.Parse(m_pobjMazeData["BoxNum"].ToString());
        // Counts are derived as total minus remaining: BoxNum 5 with RemainBoxNum 2 gives 3, shown
        // as "3/5".
        m_n32TreasureCount  = m_n32TreasureMax - Int32.Parse(m_pobjMazeData["RemainBoxNum"].ToString());
        m_n32MobMax         = Int32.Parse(m_pobjMazeData["MonsterNum"].ToString());
        m_n32MobCount       = m_n32MobMax - Int32.Parse(m_pobjMazeData["RemainMonsterNum"].ToString());

        m_pobjLabelFloor.text       = Floor         + "/" + FloorMax;
        m_pobjLabelTreasure.text    = TreasureCount + "/" + TreasureMax;
        m_pobjLabelMob.text         = MobCount + "/" + MobMax;

        // Maze gets this component so it can call back into the stair and counter methods.
        m_pobjMaze.Init(this, ret.Data, m_bUpStairs);

        GuideSystem.Instance.OnEvent(GuideCondition.EnterMazeEntrance);
    }

    /// <summary>
    /// Floor 1 is the lower bound; m_bUpStairs is set before Init so the next OnGetMaze passes the
    /// new direction.
    /// </summary>
    public void DownStairs()
    {
        if (Floor <= 1)
            return;

        m_bUpStairs = false;
        Init(StageID, Floor - 1 );
    }

    public void UpStairs()
    {
        // The upper bound comes from TotalLayer in the current floor's reply.
        if (Floor >= FloorMax)
            return;

        m_bUpStairs = true;
        Init(StageID, Floor + 1);
    }

    public void RaiseTreasure()
    {
        TreasureCount++;
        m_pobjLabelTreasure.text = TreasureCount + "/" + TreasureMax;
    }

    public void RaiseMob()
    {
        MobCount ++;
        m_pobjLabelMob.text = MobCount  + "/" + MobMax;
    }

    public void FinishMaze()
    {
    }

    public void BackWard()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
