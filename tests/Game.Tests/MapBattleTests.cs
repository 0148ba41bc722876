// The world map, stages, maze, world boss, battles and battle records.
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class MapBattleTests
    {
        const string MAPUI = "UIRoot/MapUI(Clone)";
        /// <summary>
        /// MAP ends with a slash so child names append directly, while MAPUI, BOSS and RECORDS have
        /// none because they are looked up as the screen root.
        /// </summary>
        const string MAP = MAPUI + "/";
        const string STAGES = MAP + "m_pobjMapContent/MapInstance_1/m_pobjContent/";
        const string LEVELS = MAP + "m_pobjStagePanel/m_pobjBattleGrid/";
        const string BOX = "UIRoot/Slider_MsgBox(Clone)";
        const string MAZE = "UIRoot/MazeShow(Clone)/";
        const string BOSS = "UIRoot/BossWar(Clone)";
        const string RECORDS = "UIRoot/Menu_FightRecord(Clone)";

        /// <summary>The player's stars: stage id, stars, stage id, stars ...</summary>
        static void SetStars(JsonData state, params string[] stars)
        {
            string list = "";
            // The arguments go in pairs, so an odd count makes stars[i + 1] throw
            // IndexOutOfRangeException. For example, ("1", "3", "2", "2") gives stage 1 three
            // stars and stage 2 two.
            for (int i = 0; i < stars.Length; i += 2)
            {
                list += (i > 0 ? "," : "") + "{\"MapStageDetailId\":\"" + stars[i] + "\",\"MapStageId\":\"" + MapDataBase.Instance.GetStageData(stars[i]).MapID
                    + "\",\"FinishedStage\":" + stars[i + 1] + ",\"CounterAttackTime\":0}";
            }
            // This replaces the whole list, so any stage left out has no record and shows no
            // stars.
            state["user.php?do=GetUserinfo"]["Data"]["UserMapStages"] = JsonMapper.ToObject("[" + list + "]");
        }

        [Fact]
        public void WorldMapShowsTheOpenMapAndItsUnlockedStagesWithTheirStars()
        {
            LoggedIn();
            Open("MapStage/MapUI");
            MapUI map = Find(MAPUI).GetComponent<MapUI>();
            // Map 1 stays selected because map 2 is still locked in the sample.
            Assert.Equal("1", map.SelectMapID);
            Assert.Equal("button_map", Sprite(MAP + "m_pobjMapGrid/Map_1/m_pobjBackground"));
            Assert.NotNull(Find(MAP + "m_pobjMapGrid/Map_1/m_pobjCounterAttack"));
            Assert.Null(Find(MAP + "m_pobjMapGrid/Map_1/m_pobjLockBackground"));
            Assert.NotNull(Find(MAP + "m_pobjMapGrid/Map_2/m_pobjLockBackground"));

            // Map 2 wants 9 stars of map 1, which has 7: its button does nothing.
            Tap(MAP + "m_pobjMapGrid/Map_2");
            Assert.Equal("1", map.SelectMapID);
            Assert.Null(Find(MAP + "m_pobjMapContent/MapInstance_2"));

            // Stage 4 is not on the map with the sample's stars. The next test shows it once map 1
            // is finished.
            Assert.Null(Find(STAGES + "Stage_4"));
            Assert.Equal(3, Find(STAGES + "Stage_1/stars/m_pobjGrid").transform.childCount);
            Assert.Equal("button_map2", Sprite(STAGES + "Stage_1/framee"));
            Assert.Equal(new Vector3(-320, -160, 0), Find(STAGES + "Stage_1").transform.localPosition);
            Assert.Equal("Watch Hill\n1-3", Text(STAGES + "Stage_3/m_pobjName"));
            Assert.NotNull(Find(STAGES + "Stage_3/m_pobjIconCounter"));
            Assert.Equal("icon_crown", Sprite(STAGES + "Stage_5/m_pobjIconType"));
            // Stage 6 is the maze, which is listed without stars.
            Assert.Null(Find(STAGES + "Stage_6/stars"));
        }

        [Fact]
        public void MapsAndStagesOpenByTheStarsAndAMapThatOpensLaterIsUnlockedWithTheEffect()
        {
            // Stages 1, 2, 3 and 5 at three stars each make 12, which is at least the 9 map 2
            // needs.
            LoggedIn(state => SetStars(state, "1", "3", "2", "3", "3", "3", "5", "3"));
            Open("MapStage/MapUI");
            // Map 1 is finished with 12 stars: map 2 opens and is selected; the branch and the
            // maze of map 1 open; all its regular stages have three stars.
            Assert.Equal("2", Find(MAPUI).GetComponent<MapUI>().SelectMapID);
            Assert.NotNull(Find(MAP + "m_pobjMapContent/MapInstance_2/m_pobjContent/Stage_7"));
            Assert.Null(Find(MAP + "m_pobjMapContent/MapInstance_2/m_pobjContent/Stage_8"));
            Assert.NotNull(Find(MAP + "m_pobjMapGrid/Map_1/m_pobjBackground1"));
            Tap(MAP + "m_pobjMapGrid/Map_1");
            // Only the selected map's stage instance exists, so selecting map 1 removes map 2's.
            Assert.Null(Find(MAP + "m_pobjMapContent/MapInstance_2"));
            Assert.NotNull(Find(STAGES + "Stage_4"));
            Assert.NotNull(Find(STAGES + "Stage_6"));
            Assert.Equal("button_map_disable", Sprite(MAP + "m_pobjMapGrid/Map_2/m_pobjBackground"));

            // This starts again from the sample's 7 stars, so map 2 is locked and stage 4 is
            // hidden.
            LoggedIn();
            Open("MapStage/MapUI");
            Assert.Null(Find(STAGES + "Stage_4"));
            Assert.NotNull(Find(MAP + "m_pobjMapGrid/Map_2/m_pobjLockBackground"));
            // Stage 5 drops to one star: 3 + 3 + 3 + 1 = 10 stars, still enough for map 2.
            EditState(state => SetStars(state, "1", "3", "2", "3", "3", "3", "5", "1"));
            UserData.Instance.RequestUserInfo();
            // Map 2 opens while the map is showing. It gets the unlock effect instead of being
            // selected.
            Engine.Settle();
            Assert.Null(Find(MAP + "m_pobjMapGrid/Map_2/m_pobjLockBackground"));
            Assert.NotNull(Find(MAP + "m_pobjMapGrid/Map_2/fx_ui_buttonactive"));
            Assert.NotNull(Find(STAGES + "Stage_4"));
            Tap(MAP + "m_pobjMapGrid/Map_2");
            // Selecting the newly opened map removes its effect.
            Assert.Null(Find(MAP + "m_pobjMapGrid/Map_2/fx_ui_buttonactive"));
            Assert.Equal("2", Find(MAPUI).GetComponent<MapUI>().SelectMapID);
        }

        [Fact]
        public void AStageShowsItsLevelsAndRecordsAndARecordPlays()
        {
            StringWriter log = LoggedIn();
            Open("MapStage/MapUI");
            Tap(STAGES + "Stage_5");
            string panel = MAP + "m_pobjStagePanel/";
            Assert.Equal("Bandit Keep", Text(panel + "m_pobjStageName"));
            string levels = panel + "m_pobjBattleGrid/";
            Assert.NotNull(Find(levels + "Level_0/m_pobjFinish"));
            // A finished level cannot be tapped again.
            Assert.False(Find(levels + "Level_0").GetComponent<BoxCollider>().enabled);
            Assert.True(Find(levels + "Level_1").GetComponent<BoxCollider>().enabled);
            Assert.Null(Find(levels + "Level_1/m_pobjFinish"));
            Assert.Null(Find(levels + "Level_1/m_pobjExtra"));
            Assert.Equal("Win within 10 rounds", Text(levels + "Level_1/m_pobjOption"));
            Assert.Equal("23", Sprite(levels + "Level_2/m_pobjBackground"));
            Assert.NotNull(Find(levels + "Level_2/m_pobjExtra"));
            // Level 2 stays untappable until level 1 is won, as the next test shows.
            Assert.False(Find(levels + "Level_2").GetComponent<BoxCollider>().enabled);

            string records = panel + "m_pobjRecordGrid/";
            Assert.Contains("mapstage.php?do=GetStageRecords", log.ToString());
            Assert.Equal("Rowan", Text(records + "Record_0/m_pobjName"));
            Assert.Equal(3, Find(records + "Record_0/stars").transform.childCount);
            Assert.Equal(1, Find(records + "Record_1/stars").transform.childCount);
            Tap(records + "Record_1");
            Assert.Contains("record.php?do=GetRecord Id=12", log.ToString());
            // Playing a record opens no screen over the map.
            Assert.Same(Find(MAPUI), UISystem.Instance.Top);
        }

        [Fact]
        public void AWonLevelShowsDoneOpensTheNextAndShowsTheRewardAndTheNewLevel()
        {
            StringWriter log = LoggedIn();
            Open("MapStage/MapUI");
            Tap(STAGES + "Stage_5");
            Tap(LEVELS + "Level_1");
            // Level_1 is the second row: the rows count from 0 and the request's Level from 1.
            Assert.Contains("mapstage.php?do=Battle MapStageDetailId=5 Level=2", log.ToString());
            Assert.Equal("200", Text(BOX + "/Coin_Exp_Brief/m_pobjLabelCoins"));
            Assert.Equal("30", Text(BOX + "/Coin_Exp_Brief/m_pobjLabelExp"));
            Assert.NotNull(Find(LEVELS + "Level_1/m_pobjFinish"));
            Assert.True(Find(LEVELS + "Level_2").GetComponent<BoxCollider>().enabled);
            // The sample gives stage 5 one star, and this win makes it two.
            Assert.Equal(2, Find(STAGES + "Stage_5/stars/m_pobjGrid").transform.childCount);

            // This closes the reward box before the next battle.
            Tap(BOX);
            // The reply now carries level 46, one above the sample's 45, so this battle is a
            // level-up.
            EditState(state => state["mapstage.php?do=Battle"]["Data"]["ExtData"]["User"] = JsonMapper.ToObject("{\"Level\":46,\"LeaderShip\":27,\"HP\":1300}"));
            Tap(LEVELS + "Level_2");
            // Closing the reward box brings up the level-up box.
            Tap(BOX);
            Assert.Equal("Congratulations! You reached level 46!", Text(BOX + "/Title_Brief/m_pobjLabelTitle"));
            Assert.Equal("COST+2, Hero HP +100", Text(BOX + "/Title_Brief/m_pobjLabelDiscp"));
            // The level-up tutorials start on the main interface.
            Assert.True(UISystem.Instance.InLayer("MainInterface/MainInterface"));
        }

        [Fact]
        public void ALostBattleChangesNoStarsAndGivesNoReward()
        {
            StringWriter log = LoggedIn(state => state["mapstage.php?do=Battle"]["Data"]["Win"] = 0);
            Open("MapStage/MapUI");
            Tap(STAGES + "Stage_5");
            Tap(LEVELS + "Level_1");
            Assert.Contains("MapStageDetailId=5 Level=2", log.ToString());
            // A loss shows no reward box.
            Assert.Null(Find(BOX));
            Assert.Null(Find(LEVELS + "Level_1/m_pobjFinish"));
            // The star count stays at the sample's one.
            Assert.Equal(1, UserData.Instance.Stages.GetStage("5").Star);
        }

        [Fact]
        public void AFirstClearGivesTheStageOneStarOnTheMap()
        {
            LoggedIn(state => SetStars(state, "1", "3", "2", "2", "3", "1"));
            Open("MapStage/MapUI");
            // Stage 5 is not in the list, so it starts with no stars.
            Assert.Equal(0, Find(STAGES + "Stage_5/stars/m_pobjGrid").transform.childCount);
            Tap(STAGES + "Stage_5");
            Tap(LEVELS + "Level_0");
            Assert.Equal(1, Find(STAGES + "Stage_5/stars/m_pobjGrid").transform.childCount);
        }

        [Fact]
        public void TheMazeCountsWhatIsFoundAndItsStairsChangeTheFloor()
        {
            StringWriter log = LoggedIn();
            Open("MapStage/MapUI");
            Tap(STAGES + "Stage_6");
            // Entering the maze asks for its first floor.
            Assert.Contains("MapStageId=1 Layer=1", log.ToString());
            // Each label shows the found count over the floor's total: floor 1 of 3, one of three
            // treasures, no mobs out of two.
            Assert.Equal("1/3", Text(MAZE + "m_pobjLabelFloor"));
            Assert.Equal("1/3", Text(MAZE + "m_pobjLabelTreasure"));
            Assert.Equal("0/2", Text(MAZE + "m_pobjLabelMob"));
            Assert.Null(Find(MAZE + "m_pobjMaze/Wall_0/m_pobjSprite"));
            Assert.NotNull(Find(MAZE + "m_pobjMaze/Wall_1/m_pobjSprite"));
            // The player came up: he stands on the stairs down.
            Assert.Equal(Find(MAZE + "m_pobjMaze/Item_0").transform.localPosition, Find(MAZE + "m_pobjMaze/m_pobjPlayer").transform.localPosition);

            // Item 2 is a treasure. Taking it sends its index, raises the count and leaves plain
            // floor.
            Tap(MAZE + "m_pobjMaze/Item_2");
            Assert.Contains("MapStageId=1 Layer=1 ItemIndex=2", log.ToString());
            Assert.Equal("2/3", Text(MAZE + "m_pobjLabelTreasure"));
            Assert.Equal("maze_floor", Sprite(MAZE + "m_pobjMaze/Item_2"));
            Assert.Equal("Maze reward!", Text("UIRoot/Slider_MsgBox(Clone)/Coin_Exp_Brief/m_pobjLabelTitle"));
            // Item 4 is a mob, so the mob count goes up.
            Tap(MAZE + "m_pobjMaze/Item_4");
            Assert.Equal("1/2", Text(MAZE + "m_pobjLabelMob"));

            // Item 14 is the stairs up and loads layer 2, where the mob count starts again at 0/2.
            Tap(MAZE + "m_pobjMaze/Item_14");
            Assert.Contains("MapStageId=1 Layer=2", log.ToString());
            Assert.Equal("2/3", Text(MAZE + "m_pobjLabelFloor"));
            Assert.Equal("0/2", Text(MAZE + "m_pobjLabelMob"));
            Assert.Equal(Vector3.zero, Find(MAZE + "m_pobjMaze/m_pobjPlayer").transform.localPosition);
            // Going down, he arrives on the stairs up.
            Tap(MAZE + "m_pobjMaze/Item_0");
            Assert.Equal("1/3", Text(MAZE + "m_pobjLabelFloor"));
            Assert.Equal(Find(MAZE + "m_pobjMaze/Item_14").transform.localPosition, Find(MAZE + "m_pobjMaze/m_pobjPlayer").transform.localPosition);
        }

        [Fact]
        public void TheBossFightIsPolledThenShownThenRewarded()
        {
            // The fight leaves the player at the sample's level 45 (a level change would reload the user info).
            StringWriter log = LoggedIn();
            Open("BossWar/BossWar");
            Assert.Equal("Pit Warlord", Text(BOSS + "/m_BossFeebleCard/m_labelName"));
            Assert.Equal("Kingdom Footman", Text(BOSS + "/feeble1/m_labelName"));
            Assert.Equal("Tusk Raider", Text(BOSS + "/feeble3/m_labelName"));
            Assert.Equal("64000/100000", Text(BOSS + "/m_labelHP"));
            // The health bar's x scale is 64000 / 100000 = 0.64, compared to 3 decimal places.
            Assert.Equal(0.64f, Find(BOSS + "/m_haemalTrans").transform.localScale.x, 3);
            Assert.Equal("1:00:00", Text(BOSS + "/m_labelOverTime"));

            Tap(BOSS, "OnFight");
            Assert.Contains("boss.php?do=Fight", log.ToString());
            // A fight starts a one-minute cooldown.
            Assert.Equal("0:01:00", Text(BOSS + "/m_labelCDTime"));
            // The first status poll comes at 10 s. When it reports the end, the fight data is
            // fetched and the reward shown.
            Engine.Run(10);
            Engine.Settle();
            Assert.Contains("boss.php?do=GetStatus", log.ToString());
            Assert.Contains("boss.php?do=GetFightData", log.ToString());
            Assert.Equal("40", Text("UIRoot/Slider_MsgBox(Clone)/Coin_Exp_Brief/m_pobjLabelHonor"));
            Assert.Equal(12800, UserData.Instance.Info.Coins);
            // The boss is fetched once on opening and again after the fight.
            Assert.Equal(2, Count(log, "boss.php?do=GetBoss"));
            // The battle result leaves the boss screen on top.
            Assert.Same(Find(BOSS), UISystem.Instance.Top);

            Tap(BOSS, "OnRanking");
            Assert.NotNull(Find("UIRoot/BossWarRanks(Clone)"));
            Tap("UIRoot/BossWarRanks(Clone)", "OnReturn");
            Tap(BOSS, "OnStore");
            Assert.NotNull(Find("UIRoot/UIStore(Clone)"));
        }

        [Fact]
        public void AFailedBossRequestClosesTheScreenAndPutsTheShaderBack()
        {
            LoggedIn(state => Fail(state, "boss.php?do=GetBoss"));
            Open("MainInterface/MainInterface");
            // the view's material, shared by every copy, with a shader of its own
            Material material = ((GameObject)Resources.Load("BossWar/BossWar")).GetComponent<BossWar>().m_Text;
            // A fresh shader lets Assert.Same tell whether anything else was left on the material.
            Shader shader = material.shader = new Shader();
            Open("BossWar/BossWar");
            Assert.Null(Find(BOSS));
            // Even when the first request fails and the screen closes, the shader is put back.
            Assert.Same(shader, material.shader);
        }

        [Fact]
        public void AutoModeFightsAgainWhenTheCooldownEndsAndLeavingAsksFirst()
        {
            StringWriter log = LoggedIn(state => state["boss.php?do=GetBoss"]["Data"]["CanFightTime"] = 20);
            Open("BossWar/BossWar");
            Tap(BOSS, "OnAuto");
            // With a 20 s cooldown the fight button is grey, and auto mode does not fight yet.
            Assert.NotNull(Find(BOSS + "/m_ButtonFightGray"));
            Assert.Equal(0, Count(log, "boss.php?do=Fight"));
            // Buying time sends the remaining 20 s. Once the cooldown is cleared, auto mode fights
            // at once.
            Tap(BOSS, "OnBuyTime");
            Assert.Contains("Time=20", log.ToString());
            Engine.Settle();
            Assert.Equal(1, Count(log, "boss.php?do=Fight"));

            // In auto mode the result is fetched without the battle screen.
            Engine.Run(10);
            Engine.Settle();
            Assert.Contains("boss.php?do=GetFightData", log.ToString());
            Assert.Null(Find("UIRoot/BattleGround(Clone)"));
            // The next cooldown is again the reply's 20 s.
            Assert.Equal("0:00:20", Text(BOSS + "/m_labelCDTime"));
            // When the cooldown runs out, auto mode fights a second time on its own.
            Engine.Run(20);
            Engine.Settle();
            Assert.Equal(2, Count(log, "boss.php?do=Fight"));

            Tap(BOSS, "OnReturn");
            Assert.Equal("Auto battle is on. Leave anyway?", Find("UIRoot/Agree_Cancel_MsgBox(Clone)/info").GetComponent<StringIDLabel>().text);
            // Leaving in auto mode only asks first, and the boss screen stays on top.
            Assert.Same(Find(BOSS), UISystem.Instance.Top);
        }

        [Fact]
        public void TheBossStatusIsPolledEveryTenSecondsSixTimesAtMost()
        {
            // With Status 1, no fight data is ever fetched, so only the polling limit ends the
            // wait.
            StringWriter log = LoggedIn(state => state["boss.php?do=GetStatus"]["Data"]["Status"] = 1);
            Open("BossWar/BossWar");
            Tap(BOSS, "OnFight");
            // At 9 s no poll has gone out yet.
            Engine.Run(9);
            Engine.Settle();
            Assert.Equal(0, Count(log, "boss.php?do=GetStatus"));
            // After seven more 10 s periods (79 s in all), polling has stopped at six.
            for (int i = 0; i < 7; i++)
            {
                Engine.Run(10);
                Engine.Settle();
            }
            Assert.Equal(6, Count(log, "boss.php?do=GetStatus"));
            Assert.Equal(0, Count(log, "boss.php?do=GetFightData"));
            // Once polling gives up, the loading screen is gone.
            Assert.Null(Find("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void TheBossRankingJumpsToMyRankAndListsTheRewards()
        {
            StringWriter log = LoggedIn();
            Open("BossWar/BossWar");
            Tap(BOSS, "OnRanking");
            string ranks = "UIRoot/BossWarRanks(Clone)";
            // The ranking opens on the first page of ten.
            Assert.Contains("StartRank=1 Amount=10", log.ToString());
            Assert.Equal("Rowan", Text(ranks + "/panel/m_Rankparent/Rank_0/m_labelName"));
            Assert.Equal("900", Text(ranks + "/panel/m_Rankparent/Rank_0/m_labelHonor"));
            Tap(ranks, "OnMyRanks");
            Assert.Contains("StartRank=2 Amount=10", log.ToString());
            // The my-rank page holds three rows in the sample.
            Assert.Equal(3, Find(ranks + "/panel/m_Rankparent").transform.childCount);

            Tap(ranks, "OnAwards");
            string awards = "UIRoot/BossHonorAwards(Clone)/";
            string rows = awards + "panel/m_Rankparent/";
            Assert.Equal("120", Text(awards + "m_labelMyHonor"));
            Assert.Equal("Pit Warlord", Text(rows + "Award_0/m_labelAwardNum"));
            Assert.Equal("rank", Sprite(rows + "Award_0/m_spriteRankType"));
            Assert.Equal("50", Text(rows + "Award_1/m_labelAwardNum"));
            Assert.Equal("Thornback Stag", Text(rows + "Award_2/m_labelAwardNum"));
            Assert.Equal("101-500", Text(rows + "Award_4/m_labelRankNum"));
            // The last band is open-ended, and its row shows honor instead of a rank reward.
            Assert.StartsWith("501-", Text(rows + "Award_5/m_labelRankNum"));
            Assert.Equal("honor", Sprite(rows + "Award_5/m_spriteRankType"));
        }

        [Fact]
        public void BattleRecordsReplayChallengeAndBefriendTheSelectedPlayer()
        {
            StringWriter log = LoggedIn();
            Open("MainInterface/Menu_FightRecord");
            Assert.Equal("Ayla", Text(RECORDS + "/m_objName"));
            Assert.Equal("80%", Text(RECORDS + "/m_objRate"));
            Assert.Equal("15", Text(RECORDS + "/m_objCnt"));
            string rows = RECORDS + "/m_objDraagablePanel/m_objGrids/";
            Assert.Equal("Rowan", Text(rows + "000000/m_labelName"));
            Assert.Equal("75%", Text(rows + "000000/m_labelRate"));
            Assert.Equal("win", Sprite(rows + "000001/m_objBattleResult"));
            Assert.Equal("--", Text(rows + "000002/m_labelRate"));

            Tap(RECORDS, "OnClickBattle");
            Assert.Equal("Please select a record to challenge first.", Find("UIRoot/Alpha_MsgBox(Clone)/info").GetComponent<StringIDLabel>().text);
            // With no selection, only a message is shown and no arena request goes out.
            Assert.Equal(0, Count(log, "arena.php"));

            Tap(rows + "000001", "OnClickRecord");
            Tap(RECORDS, "OnClickFriendApply");
            // The friend request goes to the selected row's player.
            Assert.Contains("FUid=32", log.ToString());
            Tap(rows + "000000", "OnClickPlay");
            Assert.Contains("record.php?do=GetRecord Id=21", log.ToString());
            // Playing another row's record leaves row 1 selected.
            Assert.Equal("bar11", Sprite(rows + "000001/m_objBackground"));
            Tap(RECORDS, "OnClickBattle");
            Assert.Contains("Competitor=31 isManual=0", log.ToString());
            // The list was fetched on opening and again after the challenge.
            Assert.Equal(2, Count(log, "record.php?do=GetFightRecord"));
            Assert.Equal(3, Find(rows.TrimEnd('/')).transform.childCount);
        }

        [Fact]
        public void TheRecordFilterKeepsTheRowsOfThePickedType()
        {
            LoggedIn();
            Open("MainInterface/Menu_FightRecord");
            string rows = RECORDS + "/m_objDraagablePanel/m_objGrids/";
            // Each pick differs from the one before, and type 0 comes last to bring all rows back.
            foreach (int type in new[] { 2, 1, 0 })
            {
                Tap(RECORDS, "OnClickClass");
                GameObject picker = Find("UIRoot/SelectGroup(Clone)");
                Assert.Equal(3, picker.GetComponentsInChildren<SelectGroupElement>().Length);
                picker.GetComponent<SelectGroup>().OnSelectGroupClickElement(type);
                Engine.Settle();
                // Type 2 hides rows 0 and 2, type 1 hides row 1, and type 0 shows all three.
                Assert.Equal(type != 2, Find(rows + "000000") != null);
                Assert.Equal(type != 1, Find(rows + "000001") != null);
                Assert.Equal(type != 2, Find(rows + "000002") != null);
            }
        }
    }
}
