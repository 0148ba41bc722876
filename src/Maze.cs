using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One maze floor on MazeShow, from the floor's reply (maze.php?do=Info): Map.Items holds the
/// cells in rows of m_n32Columns, each empty (0), a box (1), a monster (2), the stairs up (3) or
/// the stairs down (4); Map.Walls says for each cell whether the wall on its right stands. A tap
/// on a cell takes the player there: stairs go to the next or previous floor (the stairs up raise
/// the tutorial's MazeStairsExplore), and a box or a monster asks the server what it gives
/// (maze.php?do=Battle, the cell's index as ItemIndex; Win 1 when the box is opened or the
/// monster beaten, ExtData.Award its Coins and Exp).
/// </summary>
public class Maze : MonoBehaviour
{
    const int m_cn32Empty = 0;
    const int m_cn32Box = 1;
    const int m_cn32Monster = 2;
    const int m_cn32UpStairs = 3;
    const int m_cn32DownStairs = 4;

    static readonly string[] s_szSprites = { "maze_floor", "maze_box", "maze_monster", "maze_upstairs", "maze_downstairs" };

    /// <summary>A cell: a UISprite whose UIButtonMessage sends OnClickItem here.</summary>
    public GameObject m_pobjItemPrefab;
    public GameObject m_pobjWallPrefab;
    public GameObject m_pobjPlayer;
    public int m_n32Columns = 5;
    public float m_fCellSize = 100;

    MazeShow m_pobjShow;
    List<GameObject> m_listObjects = new List<GameObject>();
    int[] m_szItems;
    UISprite[] m_szCells;
    int m_n32Pending;

    /// <summary>Lays out the floor; the player stands at the stairs he came by (the stairs down
    /// after climbing up, the stairs up after going down).</summary>
    public void Init(MazeShow show, JsonData data, bool upStairs)
    {
        m_pobjShow = show;
        foreach (GameObject go in m_listObjects)
        {
            Destroy(go);
        }
        m_listObjects.Clear();

        JsonData items = data["Map"]["Items"];
        JsonData walls = data["Map"]["Walls"];
        m_szItems = new int[items.Count];
        m_szCells = new UISprite[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            GameObject cell = Place(m_pobjItemPrefab, "Item_" + i, i, 0);
            cell.GetComponent<UIButtonMessage>().target = gameObject;
            m_szCells[i] = cell.GetComponent<UISprite>();
            SetItem(i, (int)items[i]);
            if ((int)items[i] == (upStairs ? m_cn32DownStairs : m_cn32UpStairs))
            {
                m_pobjPlayer.transform.localPosition = cell.transform.localPosition;
            }
        }
        for (int i = 0; i < walls.Count; i++)
        {
            GameObject wall = Place(m_pobjWallPrefab, "Wall_" + i, i, m_fCellSize / 2);
            wall.SendMessage("Show", (bool)walls[i]);
        }
    }

    GameObject Place(GameObject prefab, string name, int index, float offset)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.name = name;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(index % m_n32Columns * m_fCellSize + offset, -(index / m_n32Columns) * m_fCellSize, 0);
        m_listObjects.Add(go);
        return go;
    }

    void SetItem(int index, int item)
    {
        m_szItems[index] = item;
        m_szCells[index].spriteName = s_szSprites[item];
    }

    void OnClickItem(GameObject cell)
    {
        int index = int.Parse(cell.name.Substring("Item_".Length));
        m_pobjPlayer.transform.localPosition = cell.transform.localPosition;
        switch (m_szItems[index])
        {
            case m_cn32UpStairs:
                GuideSystem.Instance.OnEvent(GuideCondition.MazeStairsExplore);
                m_pobjShow.UpStairs();
                break;
            case m_cn32DownStairs:
                m_pobjShow.DownStairs();
                break;
            case m_cn32Box:
            case m_cn32Monster:
                m_n32Pending = index;
                WWWForm form = new WWWForm();
                form.AddField("MapStageId", m_pobjShow.MapID);
                form.AddField("Layer", m_pobjShow.Floor);
                form.AddField("ItemIndex", index);
                UISystem.Instance.ShowLoading(gameObject);
                HttpClient.Instance.Request("maze.php?do=Battle", form, OnBattle);
                break;
        }
    }

    void OnBattle(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);
        if (!res.Success || res.Data["Win"].ToString() != "1")
        {
            return;
        }
        if (m_szItems[m_n32Pending] == m_cn32Box)
        {
            m_pobjShow.RaiseTreasure();
        }
        else
        {
            m_pobjShow.RaiseMob();
        }
        SetItem(m_n32Pending, m_cn32Empty);

        JsonData award = res.Data["ExtData"]["Award"];
        BonusShow.AddBonus("MazeCoinsExp_" + award["Coins"].ToString() + "_" + award["Exp"].ToString());
        BonusShow.Show(null);
        if (m_pobjShow.AllTreasureGot && m_pobjShow.AllMobSlain)
        {
            m_pobjShow.FinishMaze();
        }
    }
}
