using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The campaign maps, read from the text asset Data/maps: a JSON array of maps, each with its
/// stages in map order, each stage with its levels (the three stars of a stage).
/// </summary>
public class MapDataBase : Singleton<MapDataBase>
{
    /// <summary>The boss stage of a map (crown icon): a star on it finishes the map.</summary>
    const int m_cn32TypeBoss = 2;

    /// <summary>A maze (treasure icon, no stars): open once its map is finished.</summary>
    const int m_cn32TypeMaze = 3;

    /// <summary>A side stage: open once the stage before it has all its stars.</summary>
    const int m_cn32TypeBranch = 4;

    /// <summary>One level of a stage: what it asks for and whether its first clear gives a bonus.</summary>
    public class Level
    {
        public string AchievementText { get; private set; }
        public bool FirstBlood { get; private set; }

        public Level(JsonData data)
        {
            AchievementText = Common.JsonText(data, "AchievementText");
            FirstBlood = data["FirstBlood"];
        }
    }

    /// <summary>One stage: where it sits on its map, its kind, the stage before it and its levels.</summary>
    public class StageData
    {
        List<Level> m_listLevels = new List<Level>();

        public string ID { get; private set; }
        public string MapID { get; private set; }

        /// <summary>The stage's place in its map, from 0.</summary>
        public int Rank { get; private set; }

        public string Name { get; private set; }

        /// <summary>1 a plain battle stage, m_cn32TypeBoss, m_cn32TypeMaze or m_cn32TypeBranch.</summary>
        public int Type { get; private set; }

        /// <summary>The id of the stage that opens this one; "0" for none.</summary>
        public string Prev { get; private set; }

        /// <summary>The position on the map picture, from its top left corner (960 x 640).</summary>
        public int X { get; private set; }
        public int Y { get; private set; }

        public StageData(JsonData data, string mapID, int rank)
        {
            MapID = mapID;
            Rank = rank;
            ID = data["ID"].ToString();
            Name = Common.JsonText(data, "Name");
            Type = (int)data["Type"];
            Prev = data["Prev"] == null ? "0" : data["Prev"].ToString();
            X = (int)data["X"];
            Y = (int)data["Y"];
            JsonData levels = data["Levels"];
            for (int i = 0; levels != null && i < levels.Count; i++)
            {
                m_listLevels.Add(new Level(levels[i]));
            }
        }

        public int LevelCount
        {
            get { return m_listLevels.Count; }
        }

        public bool hasLevel
        {
            get { return m_listLevels.Count > 0; }
        }

        public bool isMaze
        {
            get { return Type == m_cn32TypeMaze; }
        }

        public bool isBranch
        {
            get { return Type == m_cn32TypeBranch; }
        }

        /// <summary>The level of that index, from 0; null past the last.</summary>
        public Level GetLevel(int index)
        {
            if (index < 0 || index >= m_listLevels.Count)
            {
                return null;
            }
            return m_listLevels[index];
        }
    }

    /// <summary>One map: its stages, the map before it and the stars needed from that one.</summary>
    public class MapData
    {
        List<StageData> m_listStages = new List<StageData>();

        public string ID { get; private set; }

        /// <summary>The id of the map before this one; "0" for none.</summary>
        public string Prev { get; private set; }

        /// <summary>The stars the map before must have gathered for this one to open.</summary>
        public int NeedStar { get; private set; }

        public MapData(JsonData data)
        {
            ID = data["ID"].ToString();
            Prev = data["Prev"] == null ? "0" : data["Prev"].ToString();
            NeedStar = data["NeedStar"] == null ? 0 : (int)data["NeedStar"];
            JsonData stages = data["Stages"];
            for (int i = 0; stages != null && i < stages.Count; i++)
            {
                m_listStages.Add(new StageData(stages[i], ID, i));
            }
        }

        public int StageCount
        {
            get { return m_listStages.Count; }
        }

        /// <summary>The stage of that rank.</summary>
        public StageData Get(int rank)
        {
            return m_listStages[rank];
        }

        /// <summary>The map's boss stage; the last stage with levels when none is marked boss.</summary>
        public StageData BossStage
        {
            get
            {
                StageData last = null;
                foreach (StageData stage in m_listStages)
                {
                    if (stage.Type == m_cn32TypeBoss)
                    {
                        return stage;
                    }
                    if (stage.hasLevel)
                    {
                        last = stage;
                    }
                }
                return last;
            }
        }
    }

    List<MapData> m_listMaps = new List<MapData>();
    Dictionary<string, MapData> m_objMaps = new Dictionary<string, MapData>();
    Dictionary<string, StageData> m_objStages = new Dictionary<string, StageData>();

    public MapDataBase()
    {
        TextAsset asset = Resources.Load("Data/maps") as TextAsset;
        if (asset == null)
        {
            DebugLog.LogError("No map table Data/maps");
            return;
        }
        JsonData data = JsonMapper.ToObject(asset.text);
        for (int i = 0; i < data.Count; i++)
        {
            MapData map = new MapData(data[i]);
            m_listMaps.Add(map);
            m_objMaps[map.ID] = map;
            for (int j = 0; j < map.StageCount; j++)
            {
                m_objStages[map.Get(j).ID] = map.Get(j);
            }
        }
    }

    /// <summary>The maps in order.</summary>
    public MapData[] MapArray
    {
        get { return m_listMaps.ToArray(); }
    }

    /// <summary>The map of that id; null for an unknown id (the first map's Prev, "0").</summary>
    public MapData GetMapData(string id)
    {
        MapData map;
        if (id != null && m_objMaps.TryGetValue(id, out map))
        {
            return map;
        }
        return null;
    }

    /// <summary>The stage of that id; null for an unknown id (a first stage's Prev, "0").</summary>
    public StageData GetStageData(string id)
    {
        StageData stage;
        if (id != null && m_objStages.TryGetValue(id, out stage))
        {
            return stage;
        }
        return null;
    }
}
