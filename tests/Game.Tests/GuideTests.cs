// The tutorials (GuideSystem), their start, dialogs and progress.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class GuideTests
    {
        const string MAP = "UIRoot/MapUI(Clone)/";

        /// <summary>Records how a step steers the screen (a deck or card list's wrapper).</summary>
        class Wrapper : IUIWrapper
        {
            /// <summary>
            /// Control parameters in the order the guide sent them.
            /// </summary>
            public List<string> m_listControls = new List<string>();
            public bool m_bPaused;

            public void Pause()
            {
                m_bPaused = true;
            }

            public void Resume()
            {
                m_bPaused = false;
            }

            public void Control(string param)
            {
                m_listControls.Add(param);
            }
        }

        static JsonData Info(JsonData state)
        {
            return state["user.php?do=GetUserinfo"]["Data"];
        }

        static void Progress(JsonData state, string freshStep)
        {
            // Replaces the whole progress object, which maps a guide id to the step reached.
            // Values are strings here and numbers in DecksTests, and both are read.
            Info(state)["FreshStep"] = JsonMapper.ToObject(freshStep);
        }

        static GameObject Dialog(string name)
        {
            return Find("UIRoot/" + name + "(Clone)");
        }

        static string Content(string name)
        {
            return Dialog(name).transform.Find("m_pobjContent").GetComponent<UILabel>().text;
        }

        /// <summary>Checks the dialog (and its text, if given) and taps it.</summary>
        static void TapDialog(string name, string strId = null)
        {
            if (strId != null)
            {
                Assert.Equal(Say(strId), Content(name));
            }
            Dialog(name).SendMessage("OnClick");
            Engine.Settle();
        }

        /// <summary>An event as its screen would raise it (the battle playback is not in this code).</summary>
        static void Raise(GuideCondition condition, IUIWrapper wrapper = null)
        {
            // A null wrapper is accepted for events that steer no list.
            GuideSystem.Instance.OnEvent(condition, wrapper);
            Engine.Settle();
        }

        [Fact]
        public void NewPlayersFirstTutorialRunsItsStepsInOrderAndSavesItsEnd()
        {
            StringWriter log = LoggedIn(state => Info(state)["UserMapStages"] = JsonMapper.ToObject("[]"));
            Open("MainInterface/MainInterface");
            TapDialog("White_Dialog", "战斗引导第一句");
            TapDialog("White_Dialog", "战斗引导第二句");
            TapDialog("White_Dialog", "战斗引导第2-5句");
            // Only the map finishes the map step.
            Raise(GuideCondition.EnterStageUI);
            Assert.NotNull(Dialog("Map_Dialog"));
            Tap("UIRoot/MainInterface(Clone)/m_buttonMap");
            Assert.Null(Dialog("Map_Dialog"));
            // One LostPoint=4 report has gone out by now, and there are four LostPoint reports by
            // the end.
            Assert.Equal(1, Count(log, "LostPoint=4"));
            TapDialog("White_Dialog", "战斗引导第三句");
            TapDialog("White_Dialog", "战斗引导第四句");
            TapDialog("White_Dialog", "战斗引导第五句");
            Assert.NotNull(Find("Dialog_ClickStage1_1"));

            Tap(MAP + "m_pobjMapContent/MapInstance_1/m_pobjContent/Stage_1");
            Assert.NotNull(Dialog("Battle_Dialog"));
            // Battle button Level_0 starts level 1 of stage detail 1.
            Tap(MAP + "m_pobjStagePanel/m_pobjBattleGrid/Level_0");
            Assert.Contains("MapStageDetailId=1 Level=1", log.ToString());
            TapDialog("Battle_Mid_Dialog", "fightGuide1");
            TapDialog("Battle_Mid_Dialog", "fightGuide2");
            // The next step waits for the battle with no dialog up: the controls stay locked.
            Assert.False(UISystem.Instance.ControlEnabled);
            Raise(GuideCondition.AttackerCardEnterWait);
            Assert.True(UISystem.Instance.ControlEnabled);
            TapDialog("Battle_Card_Dialog", "fightGuide3");
            Raise(GuideCondition.AttackerCardWaitReady);
            TapDialog("Battle_Card_Dialog", "fightGuide4");
            Assert.Equal(Say("fightGuide5"), Content("Battle_Card1_Dialog"));
            Raise(GuideCondition.ClickWaitingCard);
            Raise(GuideCondition.CardManualEnterBattleArea);
            Raise(GuideCondition.ClickButtonManualBattle);
            Raise(GuideCondition.AttackerCardPrepareFight);
            TapDialog("Battle_Card3_Dialog", "fightGuide7");
            Raise(GuideCondition.DenfenderHPLost);
            TapDialog("Battle_Card3_Dialog", "fightGuide8");
            Raise(GuideCondition.AttackerCardHPLost);
            TapDialog("Battle_Card3_Dialog", "fightGuide9");
            Assert.NotNull(Dialog("Box"));
            // Another WaitReady while the Box dialog is up saves nothing. Only the auto-battle
            // button ends the guide.
            Raise(GuideCondition.AttackerCardWaitReady);
            // Until now no progress has been saved, even after several finished steps.
            Assert.Equal(0, Count(log, "FreshStep="));
            Raise(GuideCondition.ClickButtonAutoBattle);

            Assert.Equal(1, Count(log, "do=EditFresh"));
            // Progress is sent as guide_step, once, at the end of the guide: 1_21.
            Assert.Equal(1, Count(log, "FreshStep=1_21"));
            Assert.Equal(4, Count(log, "LostPoint="));
            Assert.Equal(21, UserData.Instance.Info.GetFreshStep("1"));
            Assert.True(GuideSystem.Instance.IsGuideComplete("1"));
            Assert.True(UISystem.Instance.ControlEnabled);
        }

        [Fact]
        public void MazeTutorialStartsOnAMapWithAnOpenMazeAndGoesOnInTheMaze()
        {
            // Guides 1 and 2 are done, so the maze guide starts when the map opens.
            StringWriter log = LoggedIn(state => Progress(state, "{\"1\":\"21\",\"2\":\"17\"}"));
            Open("MapStage/MapUI");
            TapDialog("White_Dialog", "mazeGuide4");
            TapDialog("White_Dialog", "mazeGuide5");
            Assert.Equal(Say("mazeGuide6"), Content("ClickMazeButton_Dialog"));
            Tap(MAP + "m_pobjMapContent/MapInstance_1/m_pobjContent/Stage_6");
            TapDialog("White_Dialog", "mazeGuide8");
            TapDialog("White_Dialog", "mazeGuide9");
            // This guide saves 7_7 part way through, before it ends in the maze.
            Assert.Equal(1, Count(log, "FreshStep=7_7"));
            Tap("UIRoot/MazeShow(Clone)/m_pobjMaze/Item_14");
            TapDialog("White_Dialog", "mazeGuide1");
        }

        [Fact]
        public void RewardStepQueuesTheRepliedCardsShowsTheRewardAndReloadsTheCash()
        {
            StringWriter log = LoggedIn(state => Progress(state, "{\"1\":\"21\"}"));
            Open("MainInterface/MainInterface");
            // Guide 2 starts on the map, which it opens.
            Assert.True(UISystem.Instance.InLayer("MapStage/MapUI"));
            TapDialog("White_Dialog", "卡组引导第一句");
            // Taken before the reward step, so the count below shows exactly one reload.
            int infos = Count(log, "user.php?do=GetUserinfo");
            TapDialog("White_Dialog", "卡组引导第9-1句");

            // The reward step saves 2_10 and then reloads user info once.
            Assert.Equal(1, Count(log, "FreshStep=2_10"));
            Assert.Equal(infos + 1, Count(log, "user.php?do=GetUserinfo"));
            GameObject box = Find("UIRoot/Slider_MsgBox(Clone)");
            Assert.NotNull(box);
            box.SendMessage("OnClick");
            Engine.Settle();

            Wrapper wrapper = new Wrapper();
            Assert.NotNull(Find("Dialog_ClickButtonCardGroup"));
            Raise(GuideCondition.EnterCardRuneGroup, wrapper);
            Raise(GuideCondition.EnterSetCard, wrapper);
            Raise(GuideCondition.ClickCard, wrapper);
            // The wrapper received these parameters, in this order.
            Assert.Equal(new[] { "EquipCard_31", "UserCard_7" }, wrapper.m_listControls);
        }

        [Fact]
        public void LackOfCostGuideKeepsTheScreenPausedUntilItsLastStepCloses()
        {
            LoggedIn(state => Progress(state, "{\"1\":\"21\",\"2\":\"17\"}"));
            Wrapper wrapper = new Wrapper();
            Raise(GuideCondition.LackOfCost, wrapper);
            TapDialog("Cost1_Dialog", "cost引导第一句");
            // The wrapper stays paused across the dialogs and resumes only when the last one
            // (Cost3) closes.
            Assert.True(wrapper.m_bPaused);
            TapDialog("Cost2_Dialog", "cost引导第二句");
            TapDialog("Cost2_Dialog", "cost引导第三句");
            Assert.True(wrapper.m_bPaused);
            TapDialog("Cost3_Dialog", "cost引导第四句");
            Assert.False(wrapper.m_bPaused);
            Assert.True(GuideSystem.Instance.IsGuideComplete("10"));
        }

        [Fact]
        public void FailedProgressSaveIsSentAgainEveryThreeSecondsUntilTheServerTakesIt()
        {
            StringWriter log = LoggedIn(state =>
            {
                Progress(state, "{\"1\":\"21\",\"2\":\"17\",\"11\":\"5\",\"12\":\"5\"}");
                // Every EditFresh is refused until the reply is replaced below.
                Fail(state, "user.php?do=EditFresh", "busy");
            });
            Open("MainInterface/MainInterface");
            Assert.NotNull(Dialog("Map_Dialog"));
            Open("MapStage/MapUI");
            TapDialog("White_Dialog", "ContineStage1_3");
            Assert.Equal(1, Count(log, "FreshStep=13_2"));
            // Three seconds on, the refused save is sent a second time. The local step stays at 0
            // while the server refuses.
            Engine.Run(3);
            Engine.Settle();
            Assert.Equal(2, Count(log, "FreshStep=13_2"));
            Assert.Equal(0, UserData.Instance.Info.GetFreshStep("13"));

            // From here the server accepts. The next retry stores step 2, and the retries stop.
            EditState(state => state["user.php?do=EditFresh"] = JsonMapper.ToObject("{\"Data\":{}}"));
            Engine.Run(3);
            Engine.Settle();
            Assert.Equal(3, Count(log, "FreshStep=13_2"));
            Assert.Equal(2, UserData.Instance.Info.GetFreshStep("13"));
            Engine.Run(3);
            Engine.Settle();
            Assert.Equal(3, Count(log, "FreshStep=13_2"));
        }

        [Fact]
        public void StoredProgressSkipsAGuideAndTheExpAndCashRangesGateTheShopGuides()
        {
            LoggedIn(state => Progress(state, "{\"1\":\"20\",\"2\":\"15\"}"));
            // Guide 1 counts as done at step 20, but guide 2 does not at step 15.
            Assert.True(GuideSystem.Instance.IsGuideComplete("1"));
            Assert.False(GuideSystem.Instance.IsGuideComplete("2"));
            foreach (string id in new[] { "11", "12", "13", "14" })
            {
                Assert.False(GuideSystem.Instance.IsGuideComplete(id));
            }

            // Each login starts from the sample again, so guide 1 reads as not done here. With Exp
            // at 341, guides 11 to 14 count as done.
            LoggedIn(state => Info(state)["Exp"] = 341);
            Assert.False(GuideSystem.Instance.IsGuideComplete("1"));
            foreach (string id in new[] { "11", "12", "13", "14" })
            {
                Assert.True(GuideSystem.Instance.IsGuideComplete(id));
            }

            // Cash 299 leaves guide 12 open while 11 and 14 count as done.
            LoggedIn(state => Info(state)["Cash"] = 299);
            Assert.True(GuideSystem.Instance.IsGuideComplete("11"));
            Assert.True(GuideSystem.Instance.IsGuideComplete("14"));
            Assert.False(GuideSystem.Instance.IsGuideComplete("12"));

            // Exp 280 leaves guide 11 open.
            LoggedIn(state => Info(state)["Exp"] = 280);
            Assert.False(GuideSystem.Instance.IsGuideComplete("11"));
        }

        [Fact]
        public void GuideErrorReturnsToTheRootScreen()
        {
            LoggedIn();
            Open("MainInterface/MainInterface");
            TapDialog("White_Dialog");
            TapDialog("White_Dialog");
            TapDialog("White_Dialog");
            Open("MapStage/MapUI");
            // A guide error drops the map and returns to the main screen.
            GuideSystem.Instance.OnGuideError();
            Engine.Settle();
            Assert.True(UISystem.Instance.InLayer("MainInterface/MainInterface"));
            Assert.Null(Find("UIRoot/MapUI(Clone)"));
        }
    }
}
