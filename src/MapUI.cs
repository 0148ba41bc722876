using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The world map (MapStage/MapUI). A button for each map (ButtonMap): a map opens when the map
/// before it is finished and has gathered the stars it needs (UserMap.isOpen); one that opens
/// while the screen is up is unlocked with the effect. The selected map shows its stages (a
/// MapInstance for each map); a tapped stage shows its levels (ButtonBattle) and the clear
/// records of other players (ButtonStageRecord, from mapstage.php?do=GetStageRecords: Records[]
/// {NickName, Level, Url, Star}); a maze stage opens its maze (MapStage/MazeShow) instead. A tap
/// on the current level fights it on the battle screen (mapstage.php?do=Battle: MapStageDetailId,
/// Level from 1; ExtData {Award {Coins, Exp}, User {Level, LeaderShip, HP}}); a win shows the
/// reward and reloads the user info, whose reply raises the stage's stars to that level and shows
/// its levels again. The map progress comes with the user info, which the screen reloads when it
/// opens. A map showing an open maze stage, entering a maze and the back button raise their
/// tutorial events.
/// </summary>
public class MapUI : MonoBehaviour
{
    public GameObject m_pobjButtonMapPrefab;
    public UIGrid m_pobjMapGrid;
    public GameObject m_pobjMapInstancePrefab;
    public Transform m_pobjMapContent;
    public GameObject m_pobjStagePanel;
    public UILabel m_pobjStageName;
    public GameObject m_pobjButtonBattlePrefab;
    public UIGrid m_pobjBattleGrid;
    public GameObject m_pobjButtonStageRecordPrefab;
    public UIGrid m_pobjRecordGrid;

    string m_strSelectMapID;
    string m_strStageID;
    /// <summary>The level just won (from 1), set on its stage by the next user info; 0 for none.</summary>
    int m_n32WonLevel;
    List<ButtonMap> m_listButtons;
    Dictionary<string, MapInstance> m_objMaps = new Dictionary<string, MapInstance>();

    public string SelectMapID
    {
        get { return m_strSelectMapID; }
    }

    void OnLoad(UISystem.LoadOperation op)
    {
        op.bInLoading = true;
        m_pobjStagePanel.SetActive(false);
        UserData.Instance.RequestUserInfo();
        GuideSystem.Instance.OnEvent(GuideCondition.EnterMapUI);
    }

    /// <summary>Every user info reply (broadcast) refreshes the maps; the first one builds them. A
    /// level just won first raises its stage's stars (a first clear adds the stage), and its
    /// levels are shown again.</summary>
    void OnGetUserInfo(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (!res.Success)
        {
            if (m_listButtons == null)
            {
                UISystem.Instance.Backward(gameObject);
            }
            return;
        }

        if (m_n32WonLevel > 0)
        {
            UserStage userStage = UserData.Instance.Stages.GetStage(m_strStageID);
            if (userStage == null)
            {
                userStage = UserData.Instance.Stages.CreateStage(m_strStageID);
            }
            userStage.Star = m_n32WonLevel;
        }
        bool bFirst = m_listButtons == null;
        if (bFirst)
        {
            m_listButtons = new List<ButtonMap>();
            foreach (MapDataBase.MapData map in Singleton<MapDataBase>.Instance.MapArray)
            {
                GameObject go = Instantiate(m_pobjButtonMapPrefab) as GameObject;
                go.name = "Map_" + map.ID;
                go.transform.parent = m_pobjMapGrid.transform;
                go.transform.localScale = Vector3.one;
                ButtonMap button = go.GetComponent<ButtonMap>();
                button.ID = map.ID;
                m_listButtons.Add(button);
            }
        }

        string strLastOpen = null;
        foreach (ButtonMap button in m_listButtons)
        {
            if (!UserData.Instance.Stages.GetMap(button.ID).isOpen)
            {
                continue;
            }
            strLastOpen = button.ID;
            // m_pobjMap is set by the first unlock: a map without it has opened since it was shown.
            if (!bFirst && button.m_pobjMap == null)
            {
                button.UnLock(this);
            }
            else
            {
                button.SetUnLock(this);
            }
        }
        m_pobjMapGrid.Reposition();
        LoadMap(m_strSelectMapID != null ? m_strSelectMapID : strLastOpen);
        if (m_n32WonLevel > 0)
        {
            m_n32WonLevel = 0;
            LoadStage(m_strStageID);
        }
    }

    /// <summary>Selects an open map and shows its stages; a locked map is not shown.</summary>
    public void LoadMap(string id)
    {
        if (Singleton<MapDataBase>.Instance.GetMapData(id) == null || !UserData.Instance.Stages.GetMap(id).isOpen)
        {
            return;
        }
        m_strSelectMapID = id;
        foreach (ButtonMap button in m_listButtons)
        {
            if (button.m_pobjMap != null)
            {
                button.OnSelected(button.ID == id);
            }
        }

        MapInstance instance;
        if (!m_objMaps.TryGetValue(id, out instance))
        {
            GameObject go = Instantiate(m_pobjMapInstancePrefab) as GameObject;
            go.name = "MapInstance_" + id;
            go.transform.parent = m_pobjMapContent;
            go.transform.localScale = Vector3.one;
            instance = go.GetComponent<MapInstance>();
            m_objMaps[id] = instance;
        }
        foreach (KeyValuePair<string, MapInstance> pair in m_objMaps)
        {
            pair.Value.gameObject.SetActive(pair.Key == id);
        }
        instance.Init(this);
        // Named after their stages, so that each can be told apart.
        bool bMaze = false;
        foreach (ButtonStage button in instance.GetComponentsInChildren<ButtonStage>())
        {
            button.name = "Stage_" + button.d.ID;
            bMaze |= button.d.isMaze;
        }
        m_pobjStagePanel.SetActive(false);
        if (bMaze)
        {
            GuideSystem.Instance.OnEvent(GuideCondition.MazeStageUnlock);
        }
    }

    /// <summary>Shows the stage's levels as done, current or locked by its stars, and asks for its
    /// clear records; a maze stage opens its maze at the first floor.</summary>
    public void LoadStage(string stageID)
    {
        MapDataBase.StageData stage = Singleton<MapDataBase>.Instance.GetStageData(stageID);
        if (stage.isMaze)
        {
            UISystem.Instance.CreateLayer("MapStage/MazeShow", delegate(GameObject layer)
            {
                layer.GetComponent<MazeShow>().Init(stageID, 1);
            });
            GuideSystem.Instance.OnEvent(GuideCondition.EnterMaze);
            return;
        }

        m_strStageID = stageID;
        UserStage userStage = UserData.Instance.Stages.GetStage(stageID);
        int n32Star = userStage == null ? 0 : userStage.Star;
        m_pobjStagePanel.SetActive(true);
        m_pobjStageName.text = stage.Name;
        Clear(m_pobjBattleGrid);
        Clear(m_pobjRecordGrid);
        for (int i = 0; i < stage.LevelCount; i++)
        {
            GameObject go = Add(m_pobjButtonBattlePrefab, m_pobjBattleGrid, "Level_" + i);
            ButtonBattle battle = go.GetComponent<ButtonBattle>();
            battle.SetLevel(i);
            battle.Init(stage, n32Star);
            go.GetComponent<UIButtonMessage>().target = gameObject;
        }
        m_pobjBattleGrid.Reposition();
        GuideSystem.Instance.OnEvent(GuideCondition.EnterStageUI);

        WWWForm form = new WWWForm();
        form.AddField("MapStageDetailId", stageID);
        HttpClient.Instance.Request("mapstage.php?do=GetStageRecords", form, OnGetStageRecords);
    }

    /// <summary>A tap on the current level (its ButtonBattle's button) fights it on the battle screen.</summary>
    void OnClickBattle(GameObject button)
    {
        int n32Level = int.Parse(button.name.Substring("Level_".Length)) + 1;
        UISystem.Instance.CreateLayer("Battle/BattleGround", delegate(GameObject layer)
        {
            layer.GetComponent<BattleGround>().StartStageBattle(m_strStageID, n32Level, delegate(bool bWin, JsonData result)
            {
                if (bWin)
                {
                    OnWin(n32Level, result);
                }
            });
        });
    }

    /// <summary>Shows the reward and reloads the user info. A new level is set in the user data,
    /// which the level-up pop-up reads, and raises the tutorial's UserLevelUP.</summary>
    void OnWin(int n32Level, JsonData result)
    {
        BonusShow.AddBonus("CoinsExp_" + result["Award"]["Coins"].ToString() + "_" + result["Award"]["Exp"].ToString());
        JsonData user = result["User"];
        int n32UserLevel = int.Parse(user["Level"].ToString());
        if (n32UserLevel > UserData.Instance.Info.Level)
        {
            BonusShow.AddBonus("Lvup_" + (int.Parse(user["LeaderShip"].ToString()) - UserData.Instance.Info.LeaderShip) + "_" + (int.Parse(user["HP"].ToString()) - UserData.Instance.Info.HP));
            UserData.Instance.Info.Level = n32UserLevel;
            GuideSystem.Instance.OnEvent(GuideCondition.UserLevelUP);
        }
        BonusShow.Show(null);
        m_n32WonLevel = n32Level;
        UserData.Instance.RequestUserInfo();
    }

    void OnGetStageRecords(Response res)
    {
        if (!res.Success)
        {
            return;
        }
        JsonData records = res.Data["Records"];
        for (int i = 0; i < records.Count; i++)
        {
            GameObject go = Add(m_pobjButtonStageRecordPrefab, m_pobjRecordGrid, "Record_" + i);
            go.GetComponent<ButtonStageRecord>().Init(records[i], int.Parse(records[i]["Star"].ToString()));
        }
        m_pobjRecordGrid.Reposition();
    }

    GameObject Add(GameObject prefab, UIGrid grid, string name)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.name = name;
        go.transform.parent = grid.transform;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>Destroy waits for the end of the frame, so the rows are detached at once too.</summary>
    void Clear(UIGrid grid)
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        grid.transform.DetachChildren();
    }

    void OnClickStageBack()
    {
        m_pobjStagePanel.SetActive(false);
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(gameObject);
        GuideSystem.Instance.OnEvent(GuideCondition.ClickButtonReturnToMainFromStageView);
    }
}
