/*
 * Wraps server-sent JSON for player state in typed views. UserInfo reads and writes fields of one
 * profile object in place, and most setters raise a dirty flag; Broadcast turns that flag into a
 * single "OnUpdateUserInfo" UI message and clears it. Static level tables give card slots, rune
 * slots and formation counts for a level. UserStages first builds one UserMap per map known to
 * MapDataBase, then places a UserStage per saved stage into its map by rank; map and stage unlock
 * checks combine that saved progress with MapDataBase data and with the global
 * UserData.Instance.Stages. GiftCodeMainView joins four input boxes into one code and posts it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Getters parse the stored JSON value on every call, so a non-numeric value makes int.Parse throw
/// at read time, not at construction.
/// </summary>
public class UserInfo
{

    public JsonData m_pobjData;
    private int m_numStarFiveCardMaxNum;
    private int m_numStarFiveCardNum;
    /// <summary>
    /// Raised by most setters and cleared only by Broadcast, so several changes in a row produce
    /// one UI update.
    /// </summary>
    private bool m_bDirty;
    /// <summary>
    /// Lives outside the JSON, so it is not part of the server data and reads -1 until something
    /// assigns it.
    /// </summary>
    private int achievestep = -1;
    public UserInfo (JsonData data)
    {
        m_pobjData = data;
        // Starting dirty makes the first Broadcast announce the freshly loaded profile.
        m_bDirty = true;
    }

    public int TaskDailyReward{
        get{
            // A field whose lookup tests false reads as 0 instead of being parsed.
            if(m_pobjData["TaskDailyReward"])
                return int.Parse(m_pobjData["TaskDailyReward"].ToString());
            else
                return 0;
        }
    }

    public string UID {
        get {
            return m_pobjData ["Uid"].ToString ();
        }
    }

    public string UserName {
        get {
            return m_pobjData ["UserName"].ToString ();
        }
    }

    public int Regtime {
        get {
            if (m_pobjData ["Regtime"])
                return int.Parse (m_pobjData ["Regtime"].ToString ());
            else
                return 0;
        }
        set {
            m_pobjData ["Regtime"] = value;
            m_bDirty = true;
        }
    }

    public int TimeWelfare {
        get {
            if (m_pobjData ["TimeWelfare"])
                return int.Parse (m_pobjData ["TimeWelfare"].ToString ());
            else
                return 0;
        }
        set {
            m_pobjData ["TimeWelfare"] = value;
            m_bDirty = true;
        }
    }

    public string NickName {
        get {
            return m_pobjData ["NickName"].ToString ();
        }
        set {
            // Setters that compare with the current value first leave the dirty flag alone when
            // nothing changes, so no needless broadcast follows.
            if (NickName == value)
                return;
            m_pobjData ["NickName"] = value;
            m_bDirty = true;
        }
    }


    public int MaxMapStageId{
        get {
            // A null stored value reads as 0, for a player who has no stage record yet.
            if(m_pobjData["maxMapStageId"] == null)
                return 0;
            else
                return int.Parse (m_pobjData ["maxMapStageId"].ToString ());
        }
        set{
            if (MaxMapStageId == value)
                return;
            m_pobjData ["maxMapStageId"] = value;
            m_bDirty = true;
        }
    }

    public string Avatar {
        get {
            return m_pobjData ["Avatar"].ToString ();
        }
        set {
            if (Avatar == value)
                return;
            m_pobjData ["Avatar"] = value;
            m_bDirty = true;
        }
    }
    
    public int TreeActStatus {
        get {
            if(m_pobjData["TreeActStatus"]==null)
		        return 0;
            else
                return int.Parse(m_pobjData["TreeActStatus"].ToString());
        }
        set {
            if (TreeActStatus == value)
                return;
            m_pobjData["TreeActStatus"]=value;
            m_bDirty = true;
        }
    }

    public int Win {
        get {
            return int.Parse (m_pobjData ["Win"].ToString ());
        }
    }

    public int Lose {
        get {
            return int.Parse (m_pobjData ["Lose"].ToString ());
        }
    }

    public int Level {
        get {
            return int.Parse (m_pobjData ["Level"].ToString ());
        }
        set {
            if (Level == value)
                return;
			m_pobjData ["Level"] = value;
			m_bDirty = true;
        }
    }

    public int showAD{
        get{
            // The Contains check makes an absent key read as 0 instead of failing the lookup.
            if(m_pobjData.Contains("showAD"))
                return int.Parse (m_pobjData ["showAD"].ToString ());
            else
                return 0;
        }
    }

    public int ShowEvolve{
        get{
            if(m_pobjData.Contains("ShowEvolve"))
                return int.Parse (m_pobjData ["ShowEvolve"].ToString ());
            else
                return 0;
        }
    }

    public int showGiftCode{
        get{
            if(m_pobjData.Contains("showGiftCode"))
                return int.Parse (m_pobjData ["showGiftCode"].ToString ());
            else
                return 0;
        }
    }

    public string showADImg{
        get{
            return m_pobjData["adImg"].ToString();
        }
    }

    public string showADUrl{
        get{
            return m_pobjData["adUrl"].ToString();
        }
    }

    public int Exp {
        get {
            return int.Parse (m_pobjData ["Exp"].ToString ());
        }
        set {
            if (Exp == value)
                return;
			m_pobjData ["Exp"] = value;
			m_bDirty = true;
        }
    }

    public int shopFreeBuy {
        get {
            return int.Parse (m_pobjData ["shopFreeBuy"].ToString ());
        }
        set {
            if (shopFreeBuy == value)
                return;
			m_pobjData ["shopFreeBuy"] = value;
			m_bDirty = true;
        }
    }
    
    public int VipLevel {
        get {
            return int.Parse (m_pobjData ["VipLevel"].ToString ());
        }
        set {
            if (VipLevel == value)
                return;
			m_pobjData ["VipLevel"] = value;
			m_bDirty = true;
        }
    }
    
    public int EvolutionTimes{
        get{
            return int.Parse(m_pobjData["EvolutionTimes"].ToString());
        }
        set{
            if(EvolutionTimes == value)
                return;
            m_pobjData["EvolutionTimes"] = value;
            m_bDirty =true;
        }
    }

    public int PrevExp {
        get {
            return int.Parse (m_pobjData ["PrevExp"].ToString ());
        }
        set {
            if (PrevExp == value)
                return;
			m_pobjData ["PrevExp"] = value;
			m_bDirty = true;
        }
    }
    
    public int NextExp {
        get {
            // The string "MAX" is mapped to the sentinel -1; a stored "MAX" reads -1, while a
            // stored "1200" reads 1200.
            if (m_pobjData ["NextExp"].ToString () == "MAX")
                return -1;
            else
                return int.Parse (m_pobjData ["NextExp"].ToString ());
        }
        set {
            if (NextExp == -1) {
                m_pobjData ["NextExp"] = "MAX";
            } else if (NextExp == value)
                return;
            else
			    m_pobjData ["NextExp"] = value;
			m_bDirty = true;
        }
    }
    
    public int HaveAchieve{
        get{
            // A null stored value means nothing can be claimed and reads as 0.
            if(m_pobjData["CanGetAchievement"] == null)
                return 0;
            else
                return int.Parse (m_pobjData ["CanGetAchievement"].ToString () );
        }
        set{
            if (HaveAchieve == value)
                return;
			m_pobjData ["CanGetAchievement"] = value;
			m_bDirty = true;
        }
    }

    public int AchieveGuidStep{
        get {
            return achievestep;
        }
        set {
            // Marks the profile dirty even though the value is kept only in the local field.
            achievestep = value;
            m_bDirty = true;
        }
    }

    public int Coins {
        get {
            return int.Parse (m_pobjData ["Coins"].ToString ());
        }
        set {
            if (Coins == value)
                return;
			m_pobjData ["Coins"] = value;
			m_bDirty = true;
        }
    }
    
    public int Cash {
        get {
            return int.Parse (m_pobjData ["Cash"].ToString ());
        }
        set {
            if (Cash == value)
                return;
			m_pobjData ["Cash"] = value;
			m_bDirty = true;
        }
    }
    
    public int Ticket {
        get {
            return int.Parse (m_pobjData ["Ticket"].ToString ());
        }
        set {
            if (Ticket == value)
                return;
            m_pobjData ["Ticket"] = value;
            m_bDirty = true;
        }
    }
    
    public string EnergyBuyTime {
        get {
            return m_pobjData ["EnergyBuyTime"].ToString ();
        }
        set {
            if (EnergyBuyTime == value)
                return;
            // This setter raises no dirty flag, so Broadcast does not announce this change on its
            // own.
            m_pobjData ["EnergyBuyTime"] = value;
        }
    }

    public int showAcionView{
        get{
            return int.Parse(m_pobjData["showAcionView"].ToString());
        }
        set{
            if(showAcionView == value)
                return;
			// As with EnergyBuyTime, no dirty flag is raised here.
			m_pobjData["showAcionView"] = value;
        }
    }
    
    public int ShowThiefBoss{
        get{
            if(m_pobjData["HydraActStatus"]==null)
                return 0;
            // Reads the nested "isOpen" value under "HydraActStatus"; a null parent object reads
            // as 0.
            return int.Parse(m_pobjData["HydraActStatus"]["isOpen"].ToString());
        }
        set{
            if(ShowThiefBoss == value)
                return;
            // Writes into the nested object, so "HydraActStatus" must already hold an object here.
            m_pobjData["HydraActStatus"]["isOpen"]=value;
            m_bDirty=true;
        }
    }

    public JsonData FreshStep {
        get {
            return m_pobjData ["FreshStep"];
        }
    }

    public int GetFreshStep (string guideID)
    {
        // An empty step table, or one without this guide, reads as step 0.
        if (m_pobjData ["FreshStep"].Count == 0)
            return 0;
        if (!m_pobjData ["FreshStep"].Contains (guideID))
            return 0;

        return int.Parse (m_pobjData ["FreshStep"] [guideID].ToString ());
    }

    //星级卡牌相关（仅做显示）
    public int starFiveCardMaxNum
    {
        get {
            return m_numStarFiveCardMaxNum;
        }
        set {
            if (starFiveCardMaxNum == value)
                return;
            // Negative counts are stored as 0.
            if (value < 0) { value = 0; }
            m_numStarFiveCardMaxNum = value;
            m_bDirty = true;
        }
    }

    public int starFiveCardNum
    {
        get {
            return m_numStarFiveCardNum;
        }
        set {
            if (starFiveCardNum == value)
                return;
            if (value < 0) { value = 0; }
            m_numStarFiveCardNum = value;
            m_bDirty = true;
        }
    }

    public void SetFreshStep (string guideID, int step)
    {
        if (m_pobjData ["FreshStep"].Count == 0)
        {
            // An empty step table is swapped for a fresh JSON object before keys are added to it.
            m_pobjData ["FreshStep"] = JsonMapper.ToObject ("{}");
        }

        // Steps only move forward: with 3 stored, SetFreshStep(id, 2) does nothing, while
        // SetFreshStep(id, 5) stores 5.
        if (GetFreshStep (guideID) >= step)
            return;

        // Stored as a string; GetFreshStep parses it back. No dirty flag is raised.
        m_pobjData ["FreshStep"][guideID] = step.ToString ();
    }

    public int Energy {
        get {
            return int.Parse (m_pobjData ["Energy"].ToString ());
        }
        set {
            if (Energy == value)
                return;
            // Energy never drops below 0; a spend that would go negative stores 0.
            if (value < 0)
            {
                value = 0;
            }
			m_pobjData ["Energy"] = value;
			m_bDirty = true;
        }
    }

    public int EnergyMax {
        get {
            return int.Parse (m_pobjData ["EnergyMax"].ToString ());
        }
    }
    
    public int EnergyLastTime {
        get {
            return int.Parse (m_pobjData ["EnergyLastTime"].ToString ());
        }
    }
    
    public int EnergyBuyCount {
        get {
            return int.Parse (m_pobjData ["EnergyBuyCount"].ToString ());
        }
        set {
            if (EnergyBuyCount == value)
                return;
            m_pobjData ["EnergyBuyCount"] = value;
            m_bDirty = true;
        }
    }
    
    public int EnergyBuyNextPrice {
        get {
            return int.Parse (m_pobjData ["BuyEnergyCost"].ToString ());
        }
        set {
            if (EnergyBuyNextPrice == value)
                return;
            m_pobjData ["BuyEnergyCost"] = value;
            m_bDirty = true;
        }
    }

    public int LeaderShip {
        get {
            return int.Parse (m_pobjData ["LeaderShip"].ToString ());
        }
    }

    public int FriendApplyNum{
        get{
            return int.Parse(m_pobjData["FriendApplyNum"].ToString());
        }
        set
        {
            if (FriendApplyNum == value)
                return;
            m_pobjData["FriendApplyNum"] = value;
            m_bDirty = true;
        }
    }
    
    public int LegionerApplyNum{
        get{
            if(m_pobjData["LegionerApplyNum"] == null)
                return 0;
            return int.Parse(m_pobjData["LegionerApplyNum"].ToString());
        }
        set
        {
            if (LegionerApplyNum == value)
                return;
            m_pobjData["LegionerApplyNum"] = value;
            m_bDirty = true;
        }
    }

    public int FriendCountMax{
        get{
            return int.Parse(m_pobjData["FriendNumMax"].ToString());
        }
    }

    public int RankTimes{
        get {
            return int.Parse(m_pobjData["RankTimes"].ToString());
        }
        set{
            if(RankTimes == value)
                return;
            m_pobjData["RankTimes"] = value;
            m_bDirty = true;
        }
    }

    public int HP{
        get{
            return int.Parse(m_pobjData["HP"].ToString());
        }
        set{
            if(HP == value)
                return;
            m_pobjData["HP"] = value;
            m_bDirty = true;
        }
    }

    public int Sex{
        get{
            return int.Parse(m_pobjData["Sex"].ToString());
        }
    }

    public bool isMale{
        get{
            // Sex 0 is male and 1 is female; any other value makes both isMale and isFemale false.
            return Sex == 0;
        }
    }
    
    public bool isFemale{
        get{
            return Sex == 1;
        }
    }
    
    public int LoginTimes{
        get{
            return int.Parse(m_pobjData["LoginContinueTimesXX"].ToString());
        }
    }

    public int SalaryCount{
        get{
            return int.Parse(m_pobjData["SalaryCount"].ToString());
        }
        set{
            if(SalaryCount == value)
                return;
            m_pobjData["SalaryCount"] = value;
            m_bDirty = true;
        }
    }
    
    public string InviteCode{
        get{
            return m_pobjData["InviteCode"].ToString();
        }
    }

    public string invite{
        get{
            return m_pobjData["invite"].ToString();
        }
    }

    public int NewEmail{
        get{
            return int.Parse(m_pobjData["NewEmail"].ToString());
        }
        set{
            if(NewEmail == value)
                return;
            m_pobjData["NewEmail"] = value;
            m_bDirty = true;
        }
    }
    
    public int InviteNum{
        get{
            return int.Parse(m_pobjData["InviteNum"].ToString());
        }
    }

    public bool Boss{
        get{
            // Only a stored 1 reads true; any other number reads false.
            return int.Parse(m_pobjData["Boss"].ToString()) == 1;
        }
        set{
            // Stores 1 or 0 and marks dirty on every set, even when the value is unchanged.
            if(value)
                m_pobjData["Boss"] = 1;
            else
                m_pobjData["Boss"] = 0;
            m_bDirty = true;
        }
    }
    
    public bool CountryWar{
        get{
            return int.Parse(m_pobjData["CountryWar"].ToString()) == 1;
        }
        set{
            if(value)
                m_pobjData["CountryWar"] = 1;
            else
                m_pobjData["CountryWar"] = 0;
            m_bDirty = true;
        }
    }
    
    public string DefaultGroup{
        get{
            return m_pobjData["DefaultGroupId"].ToString();
        }
        set{
            // No dirty flag is raised here either.
            m_pobjData["DefaultGroupId"] = value;
        }
    }
    

    
    /// <summary>
    /// Each row is {minimum level, card slots}, with levels rising; a level keeps the slot count of
    /// the last row whose minimum it reaches.
    /// </summary>
    private static readonly int[,] m_zn32LevelCardSlotNum = new int[,]
    {
        {1,    4},  {3,     5}, {10,   6}, {20,  7}, {30, 8}, {35, 9},{40,10}
    };

    public void Broadcast ()
    {
        if (Dirty) {
            UISystem.Instance.BroadcastMessage ("OnUpdateUserInfo");
            // After the flag is cleared, later calls do nothing until a setter changes something
            // again.
            m_bDirty = false;
        }
    }
    
    public bool Dirty {
        get {
            return m_bDirty;
        }
    }
    
    //等级对应的卡槽格数
    public static int CardSlotThatLevel (int level)
    {
        // Length / Rank gives the row count here because each row has two columns and the array
        // has two dimensions: 14 / 2 = 7.
        int nNumber = m_zn32LevelCardSlotNum.Length / m_zn32LevelCardSlotNum.Rank;
        int nSlotCount = 0;
        for (int nLoop = 0; nLoop < nNumber; nLoop++) {
            // Stops at the first minimum above the level: for level 25, rows 1, 3, 10 and 20 pass
            // and 30 stops it, giving 7 slots; a level below 1 gives 0.
            if (level < m_zn32LevelCardSlotNum [nLoop, 0])
                break;
            nSlotCount = m_zn32LevelCardSlotNum [nLoop, 1];
        }

        return nSlotCount;
    }
    
    //返回下一个卡槽对应的等级
    public static int CardNextSlotLevel (int level)
    {
        int nCount = m_zn32LevelCardSlotNum.Length / m_zn32LevelCardSlotNum.Rank;
        int nNextLevel = int.MaxValue;
        // At level 40 or above every slot is open, so int.MaxValue means there is no next slot.
        if (level >= m_zn32LevelCardSlotNum [nCount - 1, 0])
            return nNextLevel;
        
        // Scans down to the highest minimum the level reaches and returns the next row's minimum:
        // level 12 skips 35, 30 and 20, matches 10 and returns 20; a level below 1 matches no row
        // and returns int.MaxValue.
        for (int nLoop = nCount - 2; nLoop >= 0; nLoop--) {
            if (level >= m_zn32LevelCardSlotNum [nLoop, 0]) {
                nNextLevel = m_zn32LevelCardSlotNum [nLoop + 1, 0];
                break;
            }
        }
        return nNextLevel;
    }
    
    
    /// <summary>
    /// Rows are {minimum level, rune slots}; below level 6 there are no rune slots.
    /// </summary>
    private static readonly int[,] m_zn32LevelruneSlotNum = new int[,]
    {
        {6,    1},{20,    2}, {30,   3}, {40,  4},
    };
    public static int RuneSlotThatLevel (int level)
    {
        int nNumber = m_zn32LevelruneSlotNum.Length / m_zn32LevelruneSlotNum.Rank;
        int nSlotCount = 0;
        for (int nLoop = 0; nLoop < nNumber; nLoop++) {
            // Level 25 passes 6 and 20 and stops at 30, giving 2 slots; level 5 gives 0.
            if (level < m_zn32LevelruneSlotNum [nLoop, 0])
                break;
            nSlotCount = m_zn32LevelruneSlotNum [nLoop, 1];
        }
        return nSlotCount;
    }
    
    public static int RuneNextSlotLevel (int level)
    {
        int nCount = m_zn32LevelruneSlotNum.Length / m_zn32LevelruneSlotNum.Rank;
        // Defaults to the first threshold (6); at or above the last threshold (40) it returns
        // int.MaxValue, as CardNextSlotLevel does.
        int nNextLevel = m_zn32LevelruneSlotNum [0, 0];
        if (level >= m_zn32LevelruneSlotNum [nCount - 1, 0])
            return int.MaxValue;
        // Level 22 skips 30, matches 20 and returns 30; level 3 matches no row and keeps the
        // default 6.
        for (int nLoop = nCount - 2; nLoop >= 0; nLoop--) {
            if (level >= m_zn32LevelruneSlotNum [nLoop, 0]) {
                nNextLevel = m_zn32LevelruneSlotNum [nLoop + 1, 0];
                break;
            }
        }
        return nNextLevel;
    }
    
    /// <summary>
    /// Rows are {minimum level, formation count}.
    /// </summary>
    private static readonly int[,] m_zn32LevelCardGroupNum = new int[,]
    {
        {1,1},{15,2}, {25,3}, {35,4}
    };
    
    //等级对应的阵法数量
    public static int CardGroupNumThatLevel (int level)
    {
        int nNumber = m_zn32LevelCardGroupNum.Length / m_zn32LevelCardGroupNum.Rank;
        int nGroupCount = 0;
        // Level 30 passes 1, 15 and 25 and stops at 35, giving 3 formations; a level below 1 gives
        // 0.
        for (int nLoop = 0; nLoop < nNumber; nLoop++) {
            if (level < m_zn32LevelCardGroupNum [nLoop, 0])
                break;
            nGroupCount = m_zn32LevelCardGroupNum [nLoop, 1];
        }
        
        return nGroupCount;
    }


}

/// <summary>
/// Read-only view of the player's legion record; it has no setters and no dirty flag.
/// </summary>
public class UserLegion
{
    
    public JsonData m_pobjData;
    public UserLegion (JsonData data)
    {
        m_pobjData = data;
    }

    public int LegionID {
        get {
            return int.Parse (m_pobjData ["LegionId"].ToString ());
        }
    }

    public string LegionName {
        get {
            return m_pobjData ["LegionName"].ToString ();
        }
    }

    public int StrengExpAdd {//进入强化间增加的经验
        get {
			return int.Parse (m_pobjData ["StrengExpAdd"].ToString ());
        }
    }

    public int Duty {
        get {
			return int.Parse (m_pobjData ["Duty"].ToString ());
        }
    }
}
/// <summary>
/// One saved stage record; Star is read from the "FinishedStage" field, and ID and MapID link the
/// record to MapDataBase.
/// </summary>
public class UserStage
{
    private JsonData m_pobjData;
    public UserStage (JsonData data)
    {
        m_pobjData = data;
    }

    public virtual string ID {
        get {
            return m_pobjData ["MapStageDetailId"].ToString ();
        }
    }

    public string MapID {
        get {
            return m_pobjData ["MapStageId"].ToString ();
        }
    }
	
	public int Star {
        get {
            return int.Parse (m_pobjData ["FinishedStage"].ToString ());
        }
		set {
			m_pobjData ["FinishedStage"] = value;
		}
    }
	
	public int CounterTime {

        get {
			return int.Parse (m_pobjData ["CounterAttackTime"].ToString ());
        }
		set {
			m_pobjData ["CounterAttackTime"] = value;
		}
    }
	
	public bool hasCounter {
		get {
			// A counterattack is pending only when a time is set and Common.Epoch has reached it;
			// a time of 0 never counts.
			return CounterTime > 0 && !(Common.Epoch < CounterTime);
		}
		set {
			// Assigning true does nothing; assigning false clears the pending counterattack by
			// zeroing its time.
			if (value)
				return;
			
			CounterTime = 0;
		}
	}
}
public class UserMap
{
    /// <summary>
    /// One slot per stage of the map, indexed by the stage's Rank from MapDataBase; slots of stages
    /// the player has no record for stay null.
    /// </summary>
    private UserStage[] m_szStages;
    private string m_strMapID;

    public UserMap (string mapID)
    {
        m_strMapID = mapID;
        MapDataBase.MapData md = Singleton <MapDataBase>.Instance.GetMapData (ID);
        // The slot count comes from the map's StageCount, so every stage Rank must be below it.
        m_szStages = new UserStage[md.StageCount];
    }

    public void AddStage (UserStage stage)
    {
        MapDataBase.StageData sd = Singleton <MapDataBase>.Instance.GetStageData (stage.ID);
        // A second stage with the same Rank replaces the first in the map's slots.
        m_szStages [sd.Rank] = stage;
    }

    public string ID {
        get {
            return m_strMapID;
        }
    }
    
    public int Star {
        get { 
            int count = 0;
            // Empty slots add nothing, so the sum covers only stages with a record.
            foreach (UserStage stage in m_szStages) {
                if (stage != null)
                    count += stage.Star;
            }
            return count;
        }
    }
    
    public bool isFinish {
        get {
            MapDataBase.MapData md = Singleton <MapDataBase>.Instance.GetMapData (ID);
            // The map counts as finished once its boss stage has a record with at least one star.
            if (m_szStages [md.BossStage.Rank] == null)
                return false;
            return m_szStages [md.BossStage.Rank].Star > 0;
        }
    }

    public bool isActive {
        get {
            MapDataBase.MapData md = Singleton <MapDataBase>.Instance.GetMapData (ID);
            MapDataBase.MapData prev = Singleton <MapDataBase>.Instance.GetMapData (md.Prev);
            // A map whose previous map has no data is the first map, and it is always active and
            // open.
            if (prev == null)
                return true;
            
            // Goes through the global UserData.Instance.Stages, so that collection must already
            // exist when this is read.
            UserMap map = UserData.Instance.Stages.GetMap (md.Prev);
            
            return map.isFinish;
        }
    }
    
    public bool isOpen {
        get {
            MapDataBase.MapData md = Singleton <MapDataBase>.Instance.GetMapData (ID);
            MapDataBase.MapData prev = Singleton <MapDataBase>.Instance.GetMapData (md.Prev);
            if (prev == null)
                return true;
            
            UserMap map = UserData.Instance.Stages.GetMap (md.Prev);
            // Also needs enough stars in the previous map: if NeedStar is 10 and the previous map
            // has 8, this map stays closed even when the previous boss is beaten.
            return map.isFinish && map.Star >= md.NeedStar;
        }
    }
	
	public bool hasCounter {
		get {
			// True when any recorded stage in the map has a counterattack pending.
			foreach (UserStage e in m_szStages) {
				if (e != null && e.hasCounter)
					return true;
			}
			return false;
		}
	}
}

public class UserStages
{
    public int ExploreOneKey;
    private JsonData m_pobjData;
    private Dictionary<string, UserStage> m_pobjUserStages;
    private Dictionary<string, UserMap> m_pobjUserMaps;

    public UserStages (JsonData data)
    {
        m_pobjData = data;
        m_pobjUserStages = new Dictionary<string,UserStage> ();
        m_pobjUserMaps = new Dictionary<string, UserMap> ();
        
        // Every map is created before any stage is read, so each saved stage finds its map by
        // MapID.
        for (int i = 0; i < Singleton <MapDataBase>.Instance.MapArray.Length; ++i) {
            UserMap m = new UserMap (Singleton <MapDataBase>.Instance.MapArray [i].ID);
            m_pobjUserMaps.Add (m.ID, m);
        }

        // With no saved data, the maps exist but hold no stages.
        if (m_pobjData == null)
            return;

        for (int i = 0; i < m_pobjData.Count; ++i) {
            JsonData stageData = m_pobjData [i];
            
            UserStage s = new UserStage (stageData);
            // Dictionary.Add throws on a repeated stage ID, so the saved list must not hold one
            // twice.
            m_pobjUserStages.Add (s.ID, s);
            
            // The stage's MapID must be one of MapDataBase's maps, or the indexer throws.
            m_pobjUserMaps [s.MapID].AddStage (s);
        }
    }

    public UserStage GetStage (string stageID)
    {
        UserStage stage;
        if (m_pobjUserStages.TryGetValue (stageID, out stage))
            return stage;

        return null;
    }
    
    public UserMap GetMap (string mapID)
    {
        UserMap map = null;
        if (m_pobjUserMaps.TryGetValue (mapID, out map))
            return map;
        return null;
    }
    
    public int Count {
        get {
            // Counts the saved JSON entries only; stages added later through CreateStage are not
            // written to that data and are not counted.
            return m_pobjData.Count;
        }
    }

    public bool IsStageActive (string stageID)
    {
        //已开启
        UserStage us = GetStage (stageID);
        // A stage the player already has a record for is always active.
        if (us != null)
            return true;
        
        MapDataBase.StageData sd = Singleton <MapDataBase>.Instance.GetStageData (stageID);
        if (sd == null)
            return false;
        
        UserMap um = GetMap (sd.MapID);
        
        if (sd.isMaze) {//是迷宫, 此地图解锁则解锁，关卡为LevelStage
            return um.isFinish;
        }
        
        // A non-maze stage with no levels is never active unless it already has a record.
        if (!sd.hasLevel) {
            return false;
        }
        
        MapDataBase.StageData pd = Singleton <MapDataBase>.Instance.GetStageData (sd.Prev);
        UserStage pus = GetStage (sd.Prev);
        // A branch stage needs every level of its previous stage cleared: if that stage has 3
        // levels and 2 stars, the branch stays locked.
        if (sd.isBranch) {
            if(pus == null)
                return false;
            return pus.Star >= pd.LevelCount;
        }
        // A stage with no previous stage data is the first of its chain and is active; otherwise
        // the previous stage needs at least one star.
        return pd == null || (pus != null && pus.Star > 0);
    }

    public UserStage CreateStage (string stageID)
    {
        MapDataBase.StageData sd = Singleton <MapDataBase>.Instance.GetStageData (stageID);
        
        JsonData data = new JsonData (LitJson.JsonType.Object);
        data ["MapStageDetailId"] 	= stageID;
        data ["MapStageId"] 		= sd.MapID;
        // A newly created stage starts with 1 star and no counterattack time.
        data ["FinishedStage"] 		= 1;
		data ["CounterAttackTime"]	= 0;
        
        UserStage s = new UserStage (data);
        
        // Registered in both the stage lookup and its map; creating a stage that already exists
        // makes Dictionary.Add throw.
        m_pobjUserStages.Add (s.ID, s);
        
        m_pobjUserMaps [s.MapID].AddStage (s);
        
        return s;
    }
}

public class GiftCodeMainView : MonoBehaviour {

    public UIInput m_Input_Label1;
    public UIInput m_Input_Label2;
    public UIInput m_Input_Label3;
    public UIInput m_Input_Label4;

    public void Clear()
    {
        m_Input_Label1.label.text = string.Empty;
        m_Input_Label2.label.text = string.Empty;
        m_Input_Label3.label.text = string.Empty;
        m_Input_Label4.label.text = string.Empty;
    }
    
    /// <summary>
    /// Empties the four boxes each time the view loads.
    /// </summary>
    void OnLoad(UISystem.LoadOperation op)
    {
        Clear ();
    }

    void OnBack()
    {
        UISystem.Instance.Backward(gameObject);
    }

    void OnSend()
    {
        // Nothing is sent unless all four boxes hold text.
        if(m_Input_Label1.text == string.Empty || m_Input_Label2.text == string.Empty ||
            m_Input_Label3.text == string.Empty || m_Input_Label4.text == string.Empty)
            return;

        // The boxes are joined in order 1 to 4 to form the full code.
        string code = m_Input_Label1.text + m_Input_Label2.text +
            m_Input_Label3.text + m_Input_Label4.text;
        
		WWWForm form = new WWWForm ();
		form.AddField ("Gscode", code);
		// The joined code is posted as the "Gscode" form field, and SendBack receives the
		// response.
		HttpClient.Instance.Request (Url.VIP_GIFTCODE, form, SendBack);
    }

    void SendBack(Response res)
    {
    }
}
