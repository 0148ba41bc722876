using System;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class RewardsTests
    {
        const string ACHIEVE = "UIRoot/AchieveIterface(Clone)";
        const string ROWS = ACHIEVE + "/lisach/AchieveList(Clone)/grid/";
        const string WELFARE = "UIRoot/ActionAwardInterfaceEx(Clone)/m_objGrid/";
        const string SEVEN = "UIRoot/SevenInterface(Clone)/m_objGrid/";
        const string TASKS = "UIRoot/MainInterface(Clone)/Activeness(Clone)";
        const string EVENTS = "UIRoot/ActivityInterfaceEx(Clone)";
        const string SIGN = "UIRoot/SignAwardInterfaceEx(Clone)";
        const string RANK = "UIRoot/ActionRankView(Clone)/m_objGrid/";

        /// <summary>
        /// Each tap runs one 0.02 s step and then settles, so every assertion after a Tap reads the
        /// screen as it stands once the tap's handler has run.
        /// </summary>
        static void Tap(string path, string message = "OnClick")
        {
            Find(path).SendMessage(message);
            Engine.Step(0.02f);
            Engine.Settle();
        }

        [Fact]
        public void AchievementsListPagesFiltersAndClaim()
        {
            StringWriter log = LoggedIn();
            Open("Achieve/AchieveIterface");
            Assert.Equal("1/8", Text(ACHIEVE + "/m_labelCnt"));
            Assert.Equal("1/2", Text(ACHIEVE + "/m_page"));
            Assert.Equal("Achievement points: 10", Text(ACHIEVE + "/m_achivepoint"));
            // claimed, then claimable, then not reached (with or without progress)
            Assert.Equal("Achieve_YLQ", Sprite(ROWS + "hasFinishModeData1/m_objBackground"));
            Assert.Equal("Achieve_KLQ", Sprite(ROWS + "hasFinishUngetModeData2/m_objBackground"));
            Assert.Equal("0/5", Text(ROWS + "hasNoFinishModeData3/m_objAmount"));
            Assert.Equal("12/50", Text(ROWS + "hasNoFinishModeData4/m_objAmount"));
            Assert.Equal("Achieve_WDC", Sprite(ROWS + "hasNoFinishModeData4/m_objBackground"));

            Tap(ACHIEVE, "OnClickLeft");
            Assert.Equal("This is the first page.", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            Tap("UIRoot/Alpha_MsgBox(Clone)");
            Tap(ACHIEVE, "OnClickRight");
            // One GetAchievement request is sent on opening and one for page 2, so two in all. The
            // failed page turn on the first page sends none.
            Assert.Equal(2, Count(log, "do=GetAchievement "));
            Assert.Contains("PageNum=2 achievementType=1", log.ToString());
            Assert.Equal("2/2", Text(ACHIEVE + "/m_page"));
            Tap(ACHIEVE, "OnClickRight");
            Assert.Equal("This is the last page.", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            Tap("UIRoot/Alpha_MsgBox(Clone)");

            // The filter tabs request achievementType 3 (claimable) and 4 (claimed), each from
            // page 1.
            Tap(ACHIEVE, "OnClickKLQ");
            Assert.Contains("PageNum=1 achievementType=3", log.ToString());
            Assert.NotNull(Find(ACHIEVE + "/klqsp"));
            Tap(ACHIEVE, "OnClickYLQ");
            Assert.Contains("PageNum=1 achievementType=4", log.ToString());
            Assert.Null(Find(ACHIEVE + "/klqsp"));

            Tap(ROWS + "hasNoFinishModeData4");
            // Tapping a row that has not been reached sends no claim.
            Assert.Equal(0, Count(log, "GetUserAchievementReward"));
            Tap(ROWS + "hasFinishUngetModeData2");
            Assert.Contains("do=GetUserAchievementReward", log.ToString());
            Assert.Contains("Type=1 Id=2", log.ToString());
            // The amount is expected with this exact spacing, " X  50".
            Assert.Equal(" X  50", Text("UIRoot/Slider_MsgBox(Clone)/Coin_Brief/m_pobjLabelDiscp"));
            Assert.Equal("Achieve_YLQ", Sprite(ROWS + "hasFinishUngetModeData2/m_objBackground"));
            // The claimed row's button is disabled, so the same row cannot be claimed twice.
            Assert.False(Find(ROWS + "hasFinishUngetModeData2").GetComponent<UIButtonMessage>().enabled);
        }

        [Fact]
        public void AClaimWithAFollowOnAchievementShowsTheNextOneByTheProgressHeld()
        {
            // The claim reply carries the follow-on achievement. The row is then redrawn with it,
            // and since its 20 is not yet held, it shows as not reached with its button off.
            LoggedIn(state => state["achievement.php?do=GetUserAchievementReward"]["Data"]["Achievement"] = JsonMapper.ToObject(
                "{\"AchievementId\":\"5\",\"Name\":\"Card Hoarder\",\"Condition\":\"Own 20 cards.\",\"Point\":30,\"Amount\":20,\"RewardType\":\"Cash\",\"RewardValue\":100,\"RewardTag\":\"0\"}"));
            Open("Achieve/AchieveIterface");
            Tap(ROWS + "hasFinishUngetModeData2");
            Assert.Equal("Card Hoarder", Text(ROWS + "hasFinishUngetModeData2/m_objRecordName"));
            Assert.Equal("Achieve_WDC", Sprite(ROWS + "hasFinishUngetModeData2/m_objBackground"));
            Assert.False(Find(ROWS + "hasFinishUngetModeData2").GetComponent<UIButtonMessage>().enabled);
        }

        [Fact]
        public void WithNoProgressYetEveryAchievementIsListedAsNotReached()
        {
            // With an empty progress list, the grid still holds its 4 rows, each not reached, with
            // 0 as the progress.
            LoggedIn(state => state["achievement.php?do=GetUserAchievement"]["Data"]["Achievement"] = JsonMapper.ToObject("[]"));
            Open("Achieve/AchieveIterface");
            Assert.Equal(4, Find(ACHIEVE + "/lisach/AchieveList(Clone)/grid").transform.childCount);
            Assert.Equal("Achieve_WDC", Sprite(ROWS + "hasNoFinishModeData2/m_objBackground"));
            Assert.Equal("0/50", Text(ROWS + "hasNoFinishModeData4/m_objAmount"));
        }

        [Fact]
        public void AFailedAchievementListClosesTheScreen()
        {
            LoggedIn(state => Fail(state, "achievement.php?do=GetUserAchievement"));
            Open("MainInterface/MainInterface");
            Open("Achieve/AchieveIterface");
            // A failed list request removes both the screen and the loading overlay.
            Assert.Null(Find(ACHIEVE));
            Assert.Null(Find("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void WelfareListsRewardsClaimsOpensCardsAndTabs()
        {
            StringWriter log = LoggedIn();
            Open("MainInterface/MainInterface");
            GameObject screen = Open("Activity/ActionAwardInterfaceEx");
            // the first level reward not yet claimed, then the pay rewards
            Assert.Equal("Palace Knight", Text(WELFARE + " 002/m_strAward"));
            Assert.Equal("rect_kelingqu", Sprite(WELFARE + " 002/buttonsp"));
            // The three-star reward shows stars 1 to 3 and no fourth star.
            Assert.NotNull(Find(WELFARE + " 002/stars/3"));
            Assert.Null(Find(WELFARE + " 002/stars/4"));
            Assert.Null(Find(WELFARE + " 001"));
            Assert.Null(Find(WELFARE + " 003"));
            Assert.Equal("gem.jpg", Sprite(WELFARE + "004/m_objSpriteHeader"));
            Assert.Equal("rect_kelingqu", Sprite(WELFARE + "004/buttonsp"));
            Assert.Equal("Rune: Frost Rune", Text(WELFARE + "005/m_strAward"));
            Assert.Equal("rect_weiwancheng", Sprite(WELFARE + "005/buttonsp"));
            // A reward that is not reached has its collider off, so it cannot be tapped.
            Assert.False(Find(WELFARE + "005/buttoncollider").collider.enabled);

            Tap(WELFARE + "004/buttoncollider");
            Assert.Contains("do=RecieveAward", log.ToString());
            Assert.Contains("id=4 type=1", log.ToString());
            // One GetWelfare request is sent on opening and one reload follows the claim.
            Assert.Equal(2, Count(log, "shop.php?do=GetWelfare"));
            Assert.Equal("100 Gems", Text("UIRoot/Slider_MsgBox(Clone)/Coin_Brief/m_pobjLabelDiscp"));
            Assert.Equal("gem.jpg", Sprite("UIRoot/Slider_MsgBox(Clone)/Coin_Brief/m_pobjSpriteIcon"));
            Tap("UIRoot/Slider_MsgBox(Clone)");
            // This is the same claim made through the host's text command instead of SendMessage.
            // The path is quoted because the level rows are named with a leading space (" 002"),
            // so the path contains a space.
            GameHost.Execute("tap \"" + WELFARE + " 002/buttoncollider\"", log);
            Assert.Contains("id=2 type=2", log.ToString());
            Tap("UIRoot/Slider_MsgBox(Clone)");

            Tap(WELFARE + "006/labbuttonmessage");
            Assert.Equal("Elder Treewarden", Text("UIRoot/TiptopCardDetails(Clone)/m_TipCardMsg/m_labelName"));
            Assert.Equal("10", Text("UIRoot/TiptopCardDetails(Clone)/m_TipCardMsg/m_labeOutLevel"));

            // This is sent without a Tap so that the top screen can be checked before settling.
            screen.SendMessage("OnClickSeven");
            Assert.Equal("SevenInterface(Clone)", UISystem.Instance.Top.name);
            Engine.Settle();
            Tap("UIRoot/SevenInterface(Clone)", "OnClickSoftBlog");
            Tap("UIRoot/ActionAwardInterfaceEx(Clone)", "OnClickSignAward");
            Assert.Equal("SignAwardInterfaceEx(Clone)", UISystem.Instance.Top.name);
            Tap("UIRoot/SignAwardInterfaceEx(Clone)", "OnClickSoftBlog");
            Tap("UIRoot/ActionAwardInterfaceEx(Clone)", "OnClickActivity");
            Assert.Equal("ActivityInterfaceEx(Clone)", UISystem.Instance.Top.name);
            Tap(EVENTS, "OnClickSoftBlog");
            Tap("UIRoot/ActionAwardInterfaceEx(Clone)", "OnClickBuy");
            Assert.Equal("NewRecharge(Clone)", UISystem.Instance.Top.name);
            // The buy button opens the recharge screen with menu 2.
            Assert.Equal(2, UserData.Instance.ShowMenuVip);
        }

        [Fact]
        public void AFailedWelfareClaimLeavesTheScreenAndTheRowClaimable()
        {
            StringWriter log = LoggedIn(state => Fail(state, "shop.php?do=RecieveAward"));
            Open("MainInterface/MainInterface");
            Open("Activity/ActionAwardInterfaceEx");
            Tap(WELFARE + "004/buttoncollider");
            // A failed claim shows no reward box and keeps the row. Tapping again sends a second
            // request, so two are counted.
            Assert.Null(Find("UIRoot/Slider_MsgBox(Clone)"));
            Assert.NotNull(Find(WELFARE + "004"));
            Tap(WELFARE + "004/buttoncollider");
            Assert.Equal(2, Count(log, "shop.php?do=RecieveAward"));
        }

        [Fact]
        public void WelfareRowsOfACardOrRuneMissingFromTheTablesShowNoName()
        {
            LoggedIn(state =>
            {
                JsonData data = state["shop.php?do=GetWelfare"]["Data"];
                // These ids appear in neither the card table nor the rune table. Their rows are
                // still listed, with an empty name: "Rune: " and " X2".
                data["PayWelfare"][1]["WelfareId"] = "99";
                data["LoginWelfare"][0]["WelfareId"] = "999";
                data["LoginWelfare"][2]["WelfareId"] = "98";
            });
            Open("MainInterface/MainInterface");
            Open("Activity/SevenInterface");
            Assert.Equal("Rune: ", Text(SEVEN + "3/m_strAward"));
            Assert.Equal(" X2", Text(SEVEN + "4/m_strAward"));
            Assert.Equal("Log in on 2 days.", Text(SEVEN + "4/m_strDate"));
            Tap("UIRoot/SevenInterface(Clone)", "OnClickSoftBlog");
            Assert.Equal("Rune: ", Text(WELFARE + "005/m_strAward"));
            Assert.Equal("Recharge 500 gems in total.", Text(WELFARE + "005/m_strDate"));
        }

        [Theory]
        [InlineData("2,2", "2,0,0", "200 Gems|Rune: Tide Rune|20 Gems|Exp Potion|Moss Druid X2")]
        [InlineData("2,0", "2,2,2", "Exp Potion|20 Gems|Moss Druid X2|200 Gems|Rune: Tide Rune")]
        public void SevenDayWelfareKeepsTheClaimedRowsWhenOneKindIsAllClaimed(string time, string login, string rows)
        {
            LoggedIn(state =>
            {
                JsonData data = state["shop.php?do=GetWelfare"]["Data"];
                // The two lists are flattened into one: indexes 0 and 1 set TimeWelfare[0] and
                // [1], and indexes 2 to 4 set LoginWelfare[0] to [2]. For example, "2,0" with
                // "2,2,2" gives time Get 2,0 and login Get 2,2,2.
                string[] gets = (time + "," + login).Split(',');
                for (int i = 0; i < gets.Length; i++)
                {
                    data[i < 2 ? "TimeWelfare" : "LoginWelfare"][i < 2 ? i : i - 2]["Get"] = int.Parse(gets[i]);
                }
            });
            Open("Activity/SevenInterface");
            string[] names = rows.Split('|');
            // Every row is kept whatever the Get values are, so the grid always holds five
            // children and only their order changes.
            Assert.Equal(names.Length, Find("UIRoot/SevenInterface(Clone)/m_objGrid").transform.childCount);
            for (int i = 0; i < names.Length; i++)
            {
                Assert.Equal(names[i], Text(SEVEN + i + "/m_strAward"));
            }
        }

        [Fact]
        public void SevenDayWelfareListsUnclaimedFirstAndClaims()
        {
            StringWriter log = LoggedIn();
            // Both static flags start at the opposite of what is asserted later. This proves that
            // opening the screen sets m_isEffect and that claiming clears m_bIsEffect. Neither
            // flag is reset afterwards.
            SevenInterface.m_isEffect = false;
            UserInfoNotice.m_bIsEffect = true;
            Open("Activity/SevenInterface");
            // unclaimed time and login rewards first (the first of each on top), the claimed ones last
            Assert.Equal("20 Gems", Text(SEVEN + "0/m_strAward"));
            Assert.Equal("200 Gems", Text(SEVEN + "1/m_strAward"));
            Assert.Equal("Exp Potion", Text(SEVEN + "2/m_strAward"));
            Assert.Equal("Rune: Tide Rune", Text(SEVEN + "3/m_strAward"));
            Assert.Equal("Moss Druid X2", Text(SEVEN + "4/m_strAward"));
            Assert.Equal("rect_kelingqu", Sprite(SEVEN + "0/buttonsp"));
            // Only the claimable row carries the effect child.
            Assert.NotNull(Find(SEVEN + "0/_effect"));
            Assert.Equal("rect_weiwancheng", Sprite(SEVEN + "1/buttonsp"));
            Assert.Null(Find(SEVEN + "1/_effect"));
            Assert.Equal("rect_yidacheng", Sprite(SEVEN + "4/buttonsp"));
            Assert.True(SevenInterface.m_isEffect);

            Tap(SEVEN + "0/buttoncollider");
            // The top row is the claimable one, sent as id 7, type 4.
            Assert.Contains("id=7 type=4", log.ToString());
            Assert.Equal("20 Gems", Text("UIRoot/Slider_MsgBox(Clone)/Coin_Brief/m_pobjLabelDiscp"));
            Assert.Equal("cash.jpg", Sprite("UIRoot/Slider_MsgBox(Clone)/Coin_Brief/m_pobjSpriteIcon"));
            Assert.False(UserInfoNotice.m_bIsEffect);
            Assert.Equal(2, Count(log, "shop.php?do=GetWelfare"));
        }

        [Fact]
        public void DailyTasksShowProgressChestsAndClaimAReachedOne()
        {
            StringWriter log = LoggedIn();
            Open("MainInterface/MainInterface");
            Tap("UIRoot/MainInterface(Clone)/m_activeness");
            Assert.Equal("Win 3 battles", Text(TASKS + "/_list/1/name"));
            Assert.Equal("Ok", Sprite(TASKS + "/_list/1/backgroud"));
            Assert.Equal("5/5", Text(TASKS + "/_list/4/number"));
            Assert.Equal("2/5", Text(TASKS + "/_list/5/number"));
            Assert.Equal("No", Sprite(TASKS + "/_list/5/backgroud"));
            Assert.Equal("20", Text(TASKS + "/_list/5/point"));
            // The point total is drawn as one digit sprite per place. At 65 points that is "6" and
            // "5" with no third sprite, and at 100 it is "1", "0", "0".
            Assert.Equal("6", Sprite(TASKS + "/Number/1"));
            Assert.Equal("5", Sprite(TASKS + "/Number/2"));
            Assert.Null(Find(TASKS + "/Number/3"));
            Assert.Equal("Claimed", Text(TASKS + "/_wood/_text"));
            Assert.NotNull(Find(TASKS + "/_silver/_effect"));
            Assert.Null(Find(TASKS + "/_silver/_text"));
            Assert.Equal("Not completed", Text(TASKS + "/_gold/_text"));
            Assert.Equal("Not completed", Text(TASKS + "/_top/_text"));

            Tap(TASKS, "OnTop");
            // The top chest shows a list box with 3 candidate cards, and the tasks screen stays
            // open behind it.
            Assert.Equal("Reach 100 activity points to open the top chest: 10 shards of one of these cards.", Text("UIRoot/Alpha_MsgBoxEx(Clone)/info"));
            Assert.Equal(3, Find("UIRoot/Alpha_MsgBoxEx(Clone)/_grid").transform.childCount);
            Assert.NotNull(Find(TASKS));
            Tap("UIRoot/Alpha_MsgBoxEx(Clone)");
            Tap(TASKS, "OnGold");
            Assert.Equal("Reach 80 activity points to open the gold chest.", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            Tap("UIRoot/Alpha_MsgBox(Clone)");

            // The gold chest (80 points) is not reached at 65 points, so it has no tap target. The
            // silver chest (60) is reached and unclaimed, so tapping it claims it.
            Assert.Null(Find(TASKS + "/_gold/_back"));
            Tap(TASKS + "/_silver/_back");
            Assert.Contains("do=GetDailyTaskReward", log.ToString());
            Assert.Contains("point=60", log.ToString());
            Assert.Equal("Claimed", Text(TASKS + "/_silver/_text"));
            Assert.Null(Find(TASKS + "/_silver/_effect"));
            Assert.Equal("Reward claimed!", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            Assert.NotNull(Find(TASKS));
        }

        [Fact]
        public void AtAHundredPointsEveryChestNotClaimedIsOpen()
        {
            LoggedIn(state =>
            {
                // Point is sent as a string here, and the screen still reads it as 100.
                state["task.php?do=GetDailyTaskInfo"]["Data"]["Point"] = "100";
                state["task.php?do=GetDailyTaskInfo"]["Data"]["Rewarded"] = JsonMapper.ToObject("[40,60]");
            });
            Open("MainInterface/MainInterface");
            Tap("UIRoot/MainInterface(Clone)/m_activeness");
            Assert.Equal("1", Sprite(TASKS + "/Number/1"));
            Assert.Equal("0", Sprite(TASKS + "/Number/3"));
            Assert.Equal("Claimed", Text(TASKS + "/_silver/_text"));
            Assert.NotNull(Find(TASKS + "/_gold/_effect"));
            Assert.NotNull(Find(TASKS + "/_top/_effect"));
        }

        [Fact]
        public void DailyTasksOpenedAgainShowOnlyTheChestsClaimedInTheNewReply()
        {
            LoggedIn();
            Open("MainInterface/MainInterface");
            Tap("UIRoot/MainInterface(Clone)/m_activeness");
            Assert.Equal("Claimed", Text(TASKS + "/_wood/_text"));
            Tap(TASKS, "OnClose");
            // The chest state is rebuilt from the new reply. With only 60 in Rewarded, the wood
            // chest claimed on the first opening shows as open again, while silver shows as
            // claimed.
            EditState(state => state["task.php?do=GetDailyTaskInfo"]["Data"]["Rewarded"] = JsonMapper.ToObject("[60]"));
            Tap("UIRoot/MainInterface(Clone)/m_activeness");
            Assert.NotNull(Find(TASKS + "/_wood/_effect"));
            Assert.Equal("Claimed", Text(TASKS + "/_silver/_text"));
        }

        [Fact]
        public void EventsShowBannersClockAndAdvertAndOpenTheirPages()
        {
            StringWriter log = LoggedIn();
            Open("MainInterface/MainInterface");
            Tap("UIRoot/MainInterface(Clone)/m_pobActivityButton");
            Assert.Contains("picture /public/images/activity/spring.png", log.ToString());
            Assert.Contains("picture /public/images/activity/arena.png", log.ToString());
            Assert.True(UserData.Instance.m_objTextureData.ContainsKey("spring.png"));
            Assert.NotNull(Find(EVENTS + "/m_objUIGrid/0000/m_objUITexture"));
            Assert.Null(Find(EVENTS + "/m_objUIGrid/0000/m_objUISprite"));
            Assert.NotNull(Find(EVENTS + "/m_objUIGrid/0002/m_objUISprite"));

            // the advert, once: its picture from its outside address through the proxy
            Assert.Contains("picture http://ads.cardgame.test/ad_banner.png", log.ToString());
            // The advert picture is fetched once, and showing it clears ShowAD.
            Assert.NotNull(Find(EVENTS + "/m_AD").GetComponent<UITexture>().mainTexture);
            Assert.False(UserData.Instance.ShowAD);
            Tap(EVENTS, "showADInfo");
            Assert.Contains("Application.OpenURL http://www.cardgame.test/event", log.ToString());
            Assert.Null(Find(EVENTS + "/m_AD"));

            // The format has two spaces between the date and the time, matching the label exactly.
            string format = "yyyy/MM/dd  HH:mm:ss";
            DateTime before = DateTime.ParseExact(Text(EVENTS + "/m_labelServerTime"), format, CultureInfo.InvariantCulture);
            Engine.Run(3.5f);
            DateTime after = DateTime.ParseExact(Text(EVENTS + "/m_labelServerTime"), format, CultureInfo.InvariantCulture);
            // 3.5 s of play must move the server clock by 3 to 4 s. The window allows for the
            // label showing whole seconds only.
            Assert.InRange((after - before).TotalSeconds, 3, 4);

            Tap(EVENTS + "/m_objUIGrid/0001");
            Assert.Equal("ActivityInterfaceEx(Clone)", UISystem.Instance.Top.name);
            // A Camera is added just before tapping the spring banner, which opens the web view.
            // The banner tapped before it leaves the events screen on top.
            new GameObject("Camera").AddComponent<Camera>();
            Tap(EVENTS + "/m_objUIGrid/0000");
            Assert.Equal("WebViewBar(Clone)", UISystem.Instance.Top.name);
            Assert.Contains("[WebView] load http://www.cardgame.test/events/spring", log.ToString());

            // Going back from the web view returns to the events screen, so its seven-day button
            // can be tested next.
            UISystem.Instance.Backward(UISystem.Instance.Top);
            Engine.Settle();
            Tap(EVENTS, "OnClickSeven");
            Assert.Equal("SevenInterface(Clone)", UISystem.Instance.Top.name);
        }

        [Fact]
        public void SignInListsDayRewardsTheCardAndTheCalendar()
        {
            StringWriter log = LoggedIn();
            Open("MainInterface/MainInterface");
            Open("Activity/SignAwardInterfaceEx");
            Assert.Equal("Day 1", Text(SIGN + "/m_objGrid/001/m_strDate"));
            Assert.Equal("2000 Gold", Text(SIGN + "/m_objGrid/001/m_strAward"));
            Assert.Equal("5 Tickets", Text(SIGN + "/m_objGrid/003/m_strAward"));
            Assert.Equal("Card: Moss Druid", Text(SIGN + "/m_objGrid/004/m_strAward"));
            Assert.Equal("Card: Crowned Paladin", Text(SIGN + "/m_objGrid/007/m_strAward"));
            Assert.Equal("Crowned Paladin", Text(SIGN + "/m_objCard/CardAward(Clone)/m_labName"));

            Transform calendar = Find(SIGN + "/UserSignAwardInterface(Clone)/m_objGrid").transform;
            Assert.Equal(20, calendar.childCount);
            Assert.Equal("loginAutoGold", calendar.GetChild(0).Find("m_objGoods").GetComponent<UISprite>().spriteName);
            Assert.NotNull(calendar.GetChild(3).Find("SmallCardAward(Clone)"));
            // two login days: the first flagged, today's flag animated, the rest not
            Assert.True(calendar.GetChild(0).Find("m_objFlag").gameObject.activeSelf);
            Assert.False(calendar.GetChild(0).Find("m_objFlag").GetComponent<TweenScale>().enabled);
            Assert.True(calendar.GetChild(1).Find("m_objFlag").GetComponent<TweenScale>().enabled);
            Assert.False(calendar.GetChild(2).Find("m_objFlag").gameObject.activeSelf);
            // Both the label and this check read the local clock, so the month agrees even at a
            // month boundary only if both run in the same month.
            Assert.Equal(DateTime.Now.Month.ToString(), Text(SIGN + "/UserSignAwardInterface(Clone)/m_objMonth"));

            Assert.Contains("picture http://ads.cardgame.test/ad_banner.png", log.ToString());
            Tap(SIGN + "/UserSignAwardInterface(Clone)", "showADInfo");
            Assert.Contains("Application.OpenURL http://www.cardgame.test/event", log.ToString());
            // Tapping the calendar closes only the calendar; the sign-in screen stays open.
            Tap(SIGN + "/UserSignAwardInterface(Clone)");
            Assert.Null(Find(SIGN + "/UserSignAwardInterface(Clone)"));
            Assert.NotNull(Find(SIGN));
        }

        [Fact]
        public void SalaryHintOpensTheListAndClaimAllAddsTheTotals()
        {
            StringWriter log = LoggedIn();
            UserInfoNotice header = Open("MainInterface/MainInterface").GetComponent<UserInfoNotice>();
            Tap("UIRoot/MainInterface(Clone)/m_objAwardPrefab");
            Assert.Equal("coin", Sprite("UIRoot/AwardInterface(Clone)/m_objGrids/00000/m_objSpriteIcon"));
            Assert.Equal("x2000", Text("UIRoot/AwardInterface(Clone)/m_objGrids/00000/m_labelValue"));
            Assert.Equal("crash", Sprite("UIRoot/AwardInterface(Clone)/m_objGrids/00001/m_objSpriteIcon"));
            Assert.Equal("ticket", Sprite("UIRoot/AwardInterface(Clone)/m_objGrids/00002/m_objSpriteIcon"));
            Assert.Equal("3/100", Text("UIRoot/AwardInterface(Clone)/label_Count"));

            Tap("UIRoot/AwardInterface(Clone)", "OnClickReceive");
            Assert.Contains("user.php?do=AwardSalary", log.ToString());
            Assert.Equal("Rewards claimed!", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            // 12500 coins before the claim plus the 2000 listed in the first row gives 14500. The
            // header labels must show the same totals as the user data.
            Assert.Equal(14500, UserData.Instance.Info.Coins);
            Assert.Equal(320, UserData.Instance.Info.Cash);
            Assert.Equal(4, UserData.Instance.Info.Ticket);
            // After claiming all, the salary counter drops to 0 from the 3 shown in "3/100".
            Assert.Equal(0, UserData.Instance.Info.SalaryCount);
            Assert.Equal("14500", header.m_pobjCoinLabel.text);
            Assert.Equal("320", header.m_pobjGemLabel.text);
            Tap("UIRoot/Alpha_MsgBox(Clone)");
            Assert.Null(Find("UIRoot/AwardInterface(Clone)"));
        }

        [Fact]
        public void AFailedSalaryClaimAddsNothing()
        {
            LoggedIn(state => Fail(state, "user.php?do=AwardSalary"));
            Open("MainInterface/Award/AwardHint");
            Tap("UIRoot/AwardHint(Clone)");
            Tap("UIRoot/AwardInterface(Clone)", "OnClickReceive");
            Assert.Null(Find("UIRoot/Alpha_MsgBox(Clone)"));
            // A failed claim leaves the starting 12500 coins untouched and keeps the list open.
            Assert.Equal(12500, UserData.Instance.Info.Coins);
            Assert.NotNull(Find("UIRoot/AwardInterface(Clone)"));
        }

        [Fact]
        public void QueuedRewardsShowOneAfterAnotherThenCallBack()
        {
            LoggedIn();
            int answer = -1;
            // With nothing queued, the callback runs at once with 1.
            BonusShow.Show(ret => answer = ret);
            Assert.Equal(1, answer);

            // Three rewards are queued. Each tap on the box moves to the next one, and the
            // callback stays at -1 until the last box is closed.
            answer = -1;
            BonusShow.AddBonus("CoinsExp_100_20");
            BonusShow.AddBonus("Lvup_1_100_5");
            BonusShow.AddBonus("Cards_104_3");
            BonusShow.Show(ret => answer = ret);
            Engine.Settle();
            Assert.Equal("100", Text("UIRoot/Slider_MsgBox(Clone)/Coin_Exp_Brief/m_pobjLabelCoins"));
            Tap("UIRoot/Slider_MsgBox(Clone)");
            Assert.Equal("Congratulations! You reached level 45!", Text("UIRoot/Slider_MsgBox(Clone)/Title_Brief/m_pobjLabelTitle"));
            // The fields of "Lvup_1_100_5" appear as COST+1, Hero HP +100 and Max friends +5.
            Assert.Equal("COST+1, Hero HP +100, Max friends +5", Text("UIRoot/Slider_MsgBox(Clone)/Title_Brief/m_pobjLabelDiscp"));
            Assert.Equal(-1, answer);
            Tap("UIRoot/Slider_MsgBox(Clone)");
            Assert.Equal("Crowned Paladin", Text("UIRoot/Slider_MsgBox(Clone)/Icon_Brief/m_pobjLabelDiscp"));
            Assert.Equal("x3", Text("UIRoot/Slider_MsgBox(Clone)/Icon_Brief/m_pobjLabelCount"));
            Assert.Equal(5, Find("UIRoot/Slider_MsgBox(Clone)/Icon_Brief/m_pobjStar").GetComponentsInChildren<UISprite>().Length);
            Assert.Equal(-1, answer);
            Tap("UIRoot/Slider_MsgBox(Clone)");
            Assert.Equal(1, answer);
            Assert.Null(Find("UIRoot/Slider_MsgBox(Clone)"));
        }

        [Theory]
        [InlineData("CoinsExp_100_20", "Coin_Exp_Brief", "m_pobjLabelExp", "20")]
        [InlineData("MazeCoinsExp_100_0", "Coin_Exp_Brief", "m_pobjLabelExp", null)]
        [InlineData("Coins_500", "Coin_Brief", "m_pobjLabelTitle", "Congratulations! You got gold!")]
        [InlineData("Cards_104_3", "Icon_Brief", "m_pobjLabelCount", "x3")]
        [InlineData("Card_201", "Icon_Brief", "m_pobjLabelDiscp", "Forest Archer")]
        [InlineData("Card_777", "Icon_Brief", "m_pobjLabelDiscp", "")]
        [InlineData("MazeCard_301", "Icon_Brief", "m_pobjLabelTitle", "You found a card in the maze!")]
        [InlineData("Rune_3", "Icon_Brief", "m_pobjLabelDiscp", "Tide Rune")]
        [InlineData("MazeRune_8", "Icon_Brief", "m_pobjLabelTitle", "You found a rune in the maze!")]
        [InlineData("Cash_10", "Icon_Brief", "m_pobjLabelDiscp", "Gems x10")]
        [InlineData("Ticket_2", "Icon_Brief", "m_pobjSpriteIcon", "icon_piece_1")]
        [InlineData("Chip_5", "Icon_Brief", "m_pobjLabelDiscp", "Magic shards x5")]
        [InlineData("CardChip_104_10", "Icon_CardTreating", "m_pobjLabelDiscp", "Crowned Paladin shard x10")]
        [InlineData("MostCards_101*202*303", "MostIcon_Brief", "m_pobjIcon3", "Dune Stalker")]
        [InlineData("MostCards_101*202*303", "MostIcon_Brief", "m_pobjIcon4", null)]
        [InlineData("MostCardChips_101*5_202*7", "MostIcon_Brief", "m_pobjIcon2", "Moss Druid x7")]
        public void EachRewardStringShowsInItsLayout(string bonus, string layout, string part, string expected)
        {
            // This starts from a fresh state without logging in.
            Fresh();
            BonusShow.AddBonus(bonus);
            BonusShow.Show(null);
            Transform box = Find("UIRoot/Slider_MsgBox(Clone)").transform;
            foreach (Transform child in box)
            {
                // Exactly one layout in the box is active: the one that matches the reward kind.
                Assert.Equal(child.name == layout, child.gameObject.activeSelf);
            }
            GameObject shown = Find("UIRoot/Slider_MsgBox(Clone)/" + layout + "/" + part);
            // A null expected value means the part must be absent. For example, there is no exp
            // label when the exp is 0, and no fourth icon when only three cards are given.
            if (expected == null)
            {
                Assert.Null(shown);
                return;
            }
            UISprite sprite = shown.GetComponent<UISprite>();
            // The check reads a sprite name where the part has a UISprite, and otherwise the label
            // text.
            Assert.Equal(expected, sprite != null ? sprite.spriteName : shown.GetComponent<UILabel>().text);
        }

        [Fact]
        public void AnHonourRewardClosesByItself()
        {
            Fresh();
            BonusShow.AddBonus("HonorCoinsExp_100_20_7");
            BonusShow.Show(null);
            Assert.Equal("7", Text("UIRoot/Slider_MsgBox(Clone)/Coin_Exp_Brief/m_pobjLabelHonor"));
            // The honour box closes by itself within 2.1 s, without a tap.
            Engine.Run(2.1f);
            Assert.Null(Find("UIRoot/Slider_MsgBox(Clone)"));
        }

        [Fact]
        public void GiftCodesOfTheWrongLengthAreRefusedAndGoodOnesSent()
        {
            StringWriter log = LoggedIn();
            Open("Menu/MenuGiftCard");
            // A six-character code is refused locally and no request is sent. The ten-character
            // code below is sent.
            Find("UIRoot/MenuGiftCard(Clone)/Input1").GetComponent<UIInput>().text = "ABC123";
            Tap("UIRoot/MenuGiftCard(Clone)", "OnSendTOSever");
            Assert.Equal("Invalid gift code. Please check it and try again.", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            Assert.Equal(0, Count(log, "GiftCodeReward"));
            Tap("UIRoot/Alpha_MsgBox(Clone)");

            Find("UIRoot/MenuGiftCard(Clone)/Input1").GetComponent<UIInput>().text = "SPRING2026";
            Tap("UIRoot/MenuGiftCard(Clone)", "OnSendTOSever");
            Assert.Contains("code=SPRING2026", log.ToString());
            Assert.Equal("Gift code redeemed! Your gift has been sent.", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            // The input is cleared after a successful send.
            Assert.Equal("", Find("UIRoot/MenuGiftCard(Clone)/Input1").GetComponent<UIInput>().text);

            Open("Menu/GiftCodeMainView");
            string view = "UIRoot/GiftCodeMainView(Clone)/m_Input_Label";
            // The four fields are joined into one code. While any field is empty, nothing is sent.
            Find(view + "1").GetComponent<UIInput>().text = "AAAA";
            Tap("UIRoot/GiftCodeMainView(Clone)", "OnSend");
            Assert.Equal(0, Count(log, "vip.php?do=GiftCode"));
            Find(view + "2").GetComponent<UIInput>().text = "BBBB";
            Find(view + "3").GetComponent<UIInput>().text = "CCCC";
            Find(view + "4").GetComponent<UIInput>().text = "DDDD";
            Tap("UIRoot/GiftCodeMainView(Clone)", "OnSend");
            Assert.Contains("Gscode=AAAABBBBCCCCDDDD", log.ToString());
        }

        [Fact]
        public void ARefusedGiftCodeClearsTheInputAndSaysNothing()
        {
            LoggedIn(state => Fail(state, "activity.php?do=GiftCodeReward"));
            Open("Menu/MenuGiftCard");
            Find("UIRoot/MenuGiftCard(Clone)/Input1").GetComponent<UIInput>().text = "SPRING2026";
            Tap("UIRoot/MenuGiftCard(Clone)", "OnSendTOSever");
            // A refused code also clears the input, and no message box appears.
            Assert.Equal("", Find("UIRoot/MenuGiftCard(Clone)/Input1").GetComponent<UIInput>().text);
            Assert.Null(Find("UIRoot/Alpha_MsgBox(Clone)"));
        }

        [Fact]
        public void EventRankingListsPlayersAndLegionsAndMarksOwnRows()
        {
            StringWriter log = LoggedIn();
            // CurrentType is static and outlives the test, so it is reset to 1 at the end.
            ActionRankView.CurrentType = 1;
            Open("Activity/ActionRankView");
            Assert.Contains("do=GetActionRank", log.ToString());
            Assert.Contains("Type=1", log.ToString());
            Assert.Equal("Borin", Text(RANK + "000/m_txt_Name"));
            Assert.Equal("1", Text(RANK + "000/m_txt_Rank"));
            Assert.Equal("Lv. 8", Text(RANK + "000/m_txt_Level"));
            Assert.NotNull(Find(RANK + "000/m_Texture_HeaderPic"));
            Assert.Equal("ActionRank_ItemBG_Gay", Sprite(RANK + "000/m_Sp_Bg"));
            Assert.Equal("Legion Lv. 2", Text(RANK + "001/m_txt_LegionLevel"));
            // A legion row shows a legion level instead of a player level.
            Assert.Null(Find(RANK + "001/m_txt_Level"));
            Assert.Equal("legion_frame02", Sprite(RANK + "001/m_Sprite_LegionFrame"));
            Assert.Equal("flag_5", Sprite(RANK + "001/m_Sprite_LegionPic"));
            Assert.Equal("12 members", Text(RANK + "001/m_txt_Desc2"));
            Assert.Equal("ActionRank_ItemBG_Red", Sprite(RANK + "001/m_Sp_Bg"));
            Assert.Equal("ActionRank_ItemBG_Red", Sprite(RANK + "002/m_Sp_Bg"));

            Tap("UIRoot/ActionRankView(Clone)/Tabs/7");
            Assert.Equal(7, ActionRankView.CurrentType);
            Assert.Contains("Type=7", log.ToString());
            // The type 7 tab replaces the list with 3 rows, and the level column shows a tier
            // name.
            Assert.Equal(3, Find("UIRoot/ActionRankView(Clone)/m_objGrid").transform.childCount);
            Assert.Equal("Gold", Text(RANK + "000/m_txt_Level"));
            Assert.Equal("3200 points", Text(RANK + "000/m_txt_Desc2"));
            Assert.Equal("", Text(RANK + "000/m_txt_Desc1"));
            Assert.NotNull(Find(RANK + "000/m_Sprite_iconsp"));
            ActionRankView.CurrentType = 1;
        }
    }
}
