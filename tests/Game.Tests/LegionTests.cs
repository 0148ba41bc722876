using System;
using System.IO;
using System.Linq;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    /// <summary>
    /// Drives the legion screen by taps on UI object paths under UIRoot, then checks the UI tree
    /// and the requests written to the log returned by OpenLegion.
    /// </summary>
    public class LegionTests
    {
        const string SCREEN = "UIRoot/LegionTabControl(Clone)";
        /// <summary>
        /// This path ends in a slash, so tab button names are appended to it directly. The other
        /// paths are joined with "/".
        /// </summary>
        const string TABS = SCREEN + "/LeftAnchormain/";
        const string MY = SCREEN + "/MyLegionInterface(Clone)";
        const string CREATE = SCREEN + "/CreatLegion(Clone)";
        const string MEMBERS = SCREEN + "/LegionMemberInterface(Clone)";
        const string VIEW = SCREEN + "/MemberViewInterface(Clone)";

        /// <summary>Logged in (the sample: leader of "Dawn Wardens"), the legion screen open over
        /// the screen where the login ends.</summary>
        static StringWriter OpenLegion(Action<JsonData> edit = null)
        {
            // edit changes the canned server replies, keyed by request, before the login reads
            // them.
            StringWriter log = LoggedIn(edit);
            // The main interface goes first so that the legion screen stacks over the screen where
            // the login ends.
            UISystem.Instance.CreateLayer("MainInterface/MainInterface");
            Open("Society/legion/LegionTabControl");
            return log;
        }

        static void Type(string path, string text)
        {
            // Sets the text straight on the UIInput, so no key events fire.
            Find(path).GetComponent<UIInput>().text = text;
        }

        static bool Shown(string path)
        {
            // A path counts as shown only when Find resolves it.
            return Find(path) != null;
        }

        static void Member(JsonData state)
        {
            // Duty 2 turns the sample leader into a plain member. The leader-only tests use this
            // to check what a member cannot see.
            state["legion.php?do=GetUserLegion"]["Data"]["Duty"] = 2;
        }

        [Fact]
        public void CreateRefusesTheBlockedFactionAndBadNamesThenTakesTheCostAndShowsTheMembersTabs()
        {
            StringWriter log = OpenLegion(Member);
            // The member leaves first, because only a player without a legion gets the create tab.
            Tap(TABS + "m_objLegionMemberButton");
            Tap(MEMBERS, "OnClickExit");
            Tap(MEMBERS + "/MemberExitInterface(Clone)/ClimeButton");
            Assert.True(Shown(TABS + "m_objLegionCreatButton"));
            Assert.False(Shown(TABS + "m_objMyLegionButton") || Shown(TABS + "m_objTechButton"));

            // In the sample state this faction is full, so its frame must stay hidden.
            Tap(CREATE + "/huoshanBtn");
            Assert.Equal("This faction has too many players. Please choose another one.", TakeInfoBox());
            Assert.False(Shown(CREATE + "/huoshanfarme"));
            Tap(CREATE + "/zhaozeBtn");
            Assert.True(Shown(CREATE + "/zhaozefarme"));
            // A space, "@" and "." are refused as characters. The last two are refused by the word
            // filter.
            foreach (string bad in new[] { "Iron Fist", "Iron@Fist", "Iron.Fist", "TheAdmins", "shitlords" })
            {
                Type(CREATE + "/m_pobjInput", bad);
                Tap(CREATE, "onCreatLegionFun");
                Assert.Equal("The name contains words or characters that are not allowed.", TakeInfoBox());
            }
            // Every refusal is local: no create request may reach the server.
            Assert.Equal(0, Count(log, "legion.php?do=Create"));

            Type(CREATE + "/m_pobjInput", "IronFist");
            Type(CREATE + "/m_pobjInput2", "We hold the marsh.");
            Tap(CREATE, "onCreatLegionFun");
            Find("UIRoot/Agree_Cancel_MsgBox(Clone)").SendMessage("OnSureButton");
            // The create reply arrives asynchronously, so this polls until cash moves off 300. The
            // limit is 500 steps of 0.02 s, which is 10 s of game time plus about 2.5 s of sleeps.
            for (int i = 0; i < 500 && UserData.Instance.Info.Cash == 300; i++)
            {
                Engine.Step(0.02f);
                Thread.Sleep(5);
            }
            // Creating costs 100: 300 - 100 = 200.
            Assert.Equal(200, UserData.Instance.Info.Cash);
            // The zhaoze choice is sent as Force=3.
            Assert.Contains("legion.php?do=Create Force=3 Name=IronFist Desc=We hold the marsh.", log.ToString());
            Engine.Settle();
            Assert.False(Shown(TABS + "m_objLegionCreatButton"));
            Assert.True(Shown(TABS + "m_objMyLegionButton") && Shown(TABS + "m_objLegionMemberButton") && Shown(TABS + "m_objApplyButton") && Shown(TABS + "m_objTechButton"));
            // The name shown is the sample legion's, not the one typed.
            Assert.Equal("Dawn Wardens", Text(MY + "/m_objLegionName"));
        }

        [Fact]
        public void MyLegionShowsTheLegionAndTheLeaderSavesTheNotice()
        {
            StringWriter log = OpenLegion();
            Assert.Equal("Dawn Wardens", Text(MY + "/m_objLegionName"));
            Assert.Equal("2", Text(MY + "/m_objLegionLev"));
            Assert.Equal("1800", Text(MY + "/m_objLegionMoney"));
            Assert.Equal("14", Text(MY + "/m_objLegionRank"));
            Assert.Equal("12", Text(MY + "/m_objLegionNum"));
            Assert.Equal("Gather at the old road.", Text(MY + "/m_objMessageInfoTxt"));
            Assert.Equal("legion_frame02", Sprite(MY + "/m_objBadgeFrame"));
            Assert.Equal("flag_5", Sprite(MY + "/m_objBadge"));
            // The notice input stays locked until the edit button is tapped.
            Assert.False(Find(MY + "/m_pobjInput").collider.enabled);

            // The first tap unlocks the input and turns the button into a save button. The second
            // tap saves.
            Tap(MY + "/m_objEditBtn");
            Assert.True(Find(MY + "/m_pobjInput").collider.enabled);
            Assert.Equal("rect_baocun", Sprite(MY + "/m_objEditBtn"));
            Type(MY + "/m_pobjInput", "Meet at dawn");
            Tap(MY + "/m_objEditBtn");
            Assert.Contains("legion.php?do=SetInfo Content=Meet at dawn Type=2", log.ToString());
            Assert.Equal("Meet at dawn", Text(MY + "/m_objMessageInfoTxt"));
            Assert.False(Find(MY + "/m_pobjInput").collider.enabled);
            // The save must not leave a loading overlay behind.
            Assert.Null(Find("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void LeaderOnlyButtonsAndTheLevelLimit()
        {
            OpenLegion(Member);
            foreach (string button in new[] { "m_ButtonChange", "ButtonLevelUpClan", "m_objRevalueButton", "m_objResign", "m_objChangeEmblemButton", "LegionChangeNameBtnView(Clone)" })
            {
                Assert.False(Shown(MY + "/" + button), button);
            }
            Tap(TABS + "m_objLegionMemberButton");
            Tap(MEMBERS + "/m_objGrid/1");
            Assert.Equal("Borin", Text(VIEW + "/m_labelName"));
            Assert.False(Shown(VIEW + "/m_objKickButton") || Shown(VIEW + "/m_objChangeButton"));

            // A second open in the same test, now as leader at level 10. The change buttons show,
            // level-up is hidden, and calling OnClickUpClan anyway opens nothing.
            OpenLegion(state => state["legion.php?do=GetLegions"]["Data"]["MyLegion"]["LegionLevel"] = 10);
            Assert.True(Shown(MY + "/m_ButtonChange") && Shown(MY + "/LegionChangeNameBtnView(Clone)"));
            Assert.False(Shown(MY + "/ButtonLevelUpClan"));
            Tap(MY, "OnClickUpClan");
            Assert.False(Shown(SCREEN + "/RegistInterface(Clone)"));
            Tap(TABS + "m_objLegionMemberButton");
            Tap(MEMBERS + "/m_objGrid/0");
            // Row 0 has no kick button even for the leader.
            Assert.False(Shown(VIEW + "/m_objKickButton"));
        }

        [Fact]
        public void BadgePickedFromFiftyIsSaved()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/m_objChangeEmblemButton");
            string badges = SCREEN + "/ChangeBadgeInterface(Clone)/m_objGrids";
            // The badge screen replaces the my-legion view while it is open.
            Assert.False(Shown(MY));
            // Fifty cells named badge0001 to badge0050, each showing flag_N.
            Assert.Equal(50, Find(badges).transform.childCount);
            Assert.Equal("flag_50", Sprite(badges + "/badge0050/m_objPic"));
            Assert.True(Shown(badges + "/badge0001/selectfram"));
            Tap(badges + "/badge0007");
            Assert.False(Shown(badges + "/badge0001/selectfram"));
            Assert.True(Shown(badges + "/badge0007/selectfram"));
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)", "OnClickSave");
            // The number sent is the one in the picked cell's name: badge0007 sends 7.
            Assert.Contains("legion.php?do=Emblem Emblem=7", log.ToString());
            Assert.Equal("Legion flag changed.", TakeInfoBox());
            Assert.False(Shown(SCREEN + "/ChangeBadgeInterface(Clone)"));
            Assert.Equal("flag_7", Sprite(MY + "/m_objBadge"));
        }

        [Fact]
        public void FactionChangeOnlyWhenTheServerAllowsShowsThePriceAndChangesTheFrame()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/m_ButtonChange");
            string group = SCREEN + "/ChangeGroupInterface(Clone)";
            Assert.Equal("200", Text(group + "/pricesp"));
            Transform cells = Find(group + "/m_objGrids").transform;
            Assert.Equal(3, cells.childCount);
            // The cell order gives Force 1 for bingyuan and Force 4 for huoshan.
            Assert.Equal(new[] { "bingyuan", "zhaoze", "huoshan" }, new[] { 0, 1, 2 }.Select(i => cells.GetChild(i).Find("m_objPic").GetComponent<UISprite>().spriteName));
            // Saving with no cell picked sends nothing.
            Tap(group, "OnClickSave");
            Assert.Equal(0, Count(log, "legion.php?do=ChangeForce"));
            cells.GetChild(2).gameObject.SendMessage("OnClick");
            Tap(group, "OnClickSave");
            Assert.Contains("legion.php?do=ChangeForce Force=4", log.ToString());
            Assert.Equal("Legion faction changed.", TakeInfoBox());
            Assert.Equal("legion_frame04", Sprite(MY + "/m_objBadgeFrame"));

            // A CurrentStatus of "1" blocks the change before the faction screen opens.
            OpenLegion(state => state["forcefight.php?do=GetChangeStatus"]["CurrentStatus"] = "1");
            Tap(MY + "/m_ButtonChange");
            Assert.Equal("The legion's faction cannot be changed right now.", TakeInfoBox());
            Assert.False(Shown(SCREEN + "/ChangeGroupInterface(Clone)"));
        }

        [Fact]
        public void SloganWithASensitiveWordIsRefusedElseSent()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/m_objSlogan");
            string slogan = MY + "/ChangeSloganInterface(Clone)";
            // The input is filled with the current slogan.
            Assert.Equal("Hold the line, share the spoils.", Text(slogan + "/input/m_objSlogan"));
            // The uppercase word is still refused.
            Type(slogan + "/input", "Beat that IDIOT");
            Tap(slogan, "OnClickSure");
            Assert.Equal("The text contains words that are not allowed.", TakeInfoBox());
            Assert.Equal(0, Count(log, "legion.php?do=Slogan"));
            Type(slogan + "/input", "Stand together");
            Tap(slogan, "OnClickSure");
            Assert.Contains("legion.php?do=Slogan Slogan=Stand together", log.ToString());
            Assert.Equal("Legion slogan updated.", TakeInfoBox());
            Assert.False(Shown(slogan));
        }

        [Fact]
        public void RenameKeepsTheLanguageLimitRefusesSymbolsAndShowsTheNewName()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/LegionChangeNameBtnView(Clone)", "OnShowChangeLegionNameView");
            string rename = MY + "/ChangeLegionViewName(Clone)";
            Assert.Equal("Dawn Wardens", Text(rename + "/oldName"));
            Tap(rename, "OnClickConfirm");
            Assert.Equal("Please enter a new name.", TakeInfoBox());
            Type(rename + "/newNameInput", "Night#Owls");
            Tap(rename, "OnClickConfirm");
            Assert.Equal("The name contains words or characters that are not allowed.", TakeInfoBox());
            Type(rename + "/newNameInput", "NightOwlsOfTheNorth");
            // The input is cut to 12 characters: "NightOwlsOfTheNorth" becomes "NightOwlsOfT".
            Assert.Equal("NightOwlsOfT", Text(rename + "/newNameInput/newname"));
            Tap(rename, "OnClickConfirm");
            Agree();
            Assert.Contains("legion.php?do=ChangeName Name=NightOwlsOfT", log.ToString());
            Assert.Equal("NightOwlsOfT", Text(MY + "/m_objLegionName"));
            Assert.False(Shown(rename));
            Assert.True(Shown(MY));
        }

        [Fact]
        public void RefusedRenameSaysSoAndKeepsTheName()
        {
            // Even with a reason in the failed reply, the generic http_io message is shown and the
            // old name stays.
            StringWriter log = OpenLegion(state => Fail(state, "legion.php?do=ChangeName", "taken", "2"));
            Tap(MY + "/LegionChangeNameBtnView(Clone)", "OnShowChangeLegionNameView");
            Type(MY + "/ChangeLegionViewName(Clone)/newNameInput", "NightOwls");
            Tap(MY + "/ChangeLegionViewName(Clone)", "OnClickConfirm");
            Agree();
            Assert.Contains("legion.php?do=ChangeName Name=NightOwls", log.ToString());
            Assert.Equal(Say("http_io"), TakeInfoBox());
            Assert.Equal("Dawn Wardens", Text(MY + "/m_objLegionName"));
        }

        [Fact]
        public void MailNeedsATitleAndATextAndIsClearedWhenSent()
        {
            StringWriter log = OpenLegion();
            Tap(TABS + "m_objApplyButton");
            string mail = SCREEN + "/LegionApplyInterface(Clone)";
            // A title alone is refused. Both the title and the text are needed.
            Type(mail + "/m_pobjInput", "War council");
            Tap(mail, "OnAckApplyLegion");
            Assert.Equal("Please enter a title and a message.", TakeInfoBox());
            Type(mail + "/m_pobjInput2", "Tonight at nine.");
            Tap(mail, "OnAckApplyLegion");
            Assert.Contains("legion.php?do=SendMail Title=War council Content=Tonight at nine.", log.ToString());
            Assert.Equal("Legion mail sent.", TakeInfoBox());
            Assert.Equal("", Text(mail + "/m_pobjInput/m_objTitle"));
            Assert.Equal("", Text(mail + "/m_pobjInput2/m_objMessage"));
        }

        [Fact]
        public void SignUpAndLevelUpShowTheCostAndUpdateTheLegion()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/m_objResign");
            string regist = SCREEN + "/RegistInterface(Clone)";
            Assert.Equal("Entering the faction war costs 500 legion resources. Enter?", Text(regist + "/m_pobjLabelHint"));
            Assert.Null(Find("UIRoot/Loading(Clone)"));
            Tap(regist, "OnClickSave");
            Assert.Contains("legion.php?do=EntryFight", log.ToString());
            Assert.Equal("Your legion has entered the faction war.", TakeInfoBox());
            // Entering costs 500: 1800 - 500 = 1300. The button then greys out and is disabled.
            Assert.Equal("1300", Text(MY + "/m_objLegionMoney"));
            Assert.Equal("round_cansai_hui", Sprite(MY + "/m_objResign/sprite"));
            Assert.False(Find(MY + "/m_objResign").collider.enabled);
            Assert.False(Shown(regist));

            Tap(MY + "/ButtonLevelUpClan");
            Assert.Equal("Upgrading the legion costs 1000 legion resources. Upgrade?", Text(regist + "/m_pobjLabelHint"));
            Assert.False(Shown(regist + "/warming"));
            Tap(regist, "OnClickSave");
            Assert.Contains("legion.php?do=UpLevel", log.ToString());
            // Level 2 becomes 3 for 1000: 1300 - 1000 = 300.
            Assert.Equal("3", Text(MY + "/m_objLegionLev"));
            Assert.Equal("300", Text(MY + "/m_objLegionMoney"));
            Assert.False(Shown(regist));
            Assert.Null(Find("UIRoot/Loading(Clone)"));

            // With AddCountryWarBtnShow "1" the legion counts as entered. The button is disabled,
            // and ClickBaoMing only reports that the legion has entered, with no dialog.
            OpenLegion(state => state["legion.php?do=GetLegions"]["Data"]["MyLegion"]["AddCountryWarBtnShow"] = "1");
            Assert.False(Find(MY + "/m_objResign").collider.enabled);
            Tap(MY, "ClickBaoMing");
            Assert.Equal("Your legion has entered the faction war.", TakeInfoBox());
            Assert.False(Shown(SCREEN + "/RegistInterface(Clone)"));
        }

        [Fact]
        public void BadgeUpgradeShowsTheCostsTakesTheCashAndStopsAtTheTop()
        {
            StringWriter log = OpenLegion();
            Tap(TABS + "m_objTechButton");
            Tap(SCREEN + "/LegionTechnologyInterface(Clone)", "OnClickUpgrade");
            string up = SCREEN + "/UpgradeBadgeInterface(Clone)";
            Assert.False(Shown(SCREEN + "/LegionTechnologyInterface(Clone)"));
            // At emblem level n the old frame is legion_frame0n and the new one is n+1.
            Assert.Equal("legion_frame01", Sprite(up + "/m_objOldFrame"));
            Assert.Equal("legion_frame02", Sprite(up + "/m_objNewFrame"));
            Assert.Equal("flag_5", Sprite(up + "/m_objNewEmblem"));
            Assert.Equal("Emblem level 1", Text(up + "/m_objLine1"));
            Assert.Equal("Next level: 50 cash, 10 members, 1000 contribution, 100 honour", Text(up + "/m_objLine2"));
            Tap(up + "/m_objButtonUpgrade");
            Assert.Contains("legion.php?do=UpEmblem", log.ToString());
            Assert.Equal("Legion emblem upgraded!", TakeInfoBox());
            // The first step costs 50 cash: 300 - 50 = 250.
            Assert.Equal(250, UserData.Instance.Info.Cash);
            Assert.Equal("legion_frame03", Sprite(up + "/m_objNewFrame"));
            Assert.Equal("Emblem level 2", Text(up + "/m_objLine1"));
            Assert.Equal("Next level: 100 cash, 15 members, 3000 contribution, 300 honour", Text(up + "/m_objLine2"));
            Assert.Null(Find("UIRoot/Loading(Clone)"));
            // Three more steps reach level 5, the top. The upgrade button is then hidden.
            Tap(up + "/m_objButtonUpgrade");
            Tap(up + "/m_objButtonUpgrade");
            Tap(up + "/m_objButtonUpgrade");
            Assert.Equal("legion_frame05", Sprite(up + "/m_objOldFrame"));
            Assert.Equal("The legion emblem is at its highest level.", Text(up + "/m_objLine1"));
            Assert.False(Shown(up + "/m_objButtonUpgrade"));
            Tap(up, "OnClickBack");
            Assert.True(Shown(SCREEN + "/LegionTechnologyInterface(Clone)"));

            // A legion already at level 5 opens straight at the top.
            OpenLegion(state => state["legion.php?do=GetLegions"]["Data"]["MyLegion"]["EmblemLevel"] = 5);
            Tap(TABS + "m_objTechButton");
            Tap(SCREEN + "/LegionTechnologyInterface(Clone)", "OnClickUpgrade");
            Assert.Equal("legion_frame05", Sprite(up + "/m_objNewFrame"));
            Assert.Equal("The legion emblem is at its highest level.", Text(up + "/m_objLine1"));
            Assert.False(Shown(up + "/m_objButtonUpgrade"));
        }

        [Fact]
        public void LeaderWaitsOutTheCountdownToLeaveKicksAndHandsOver()
        {
            StringWriter log = OpenLegion();
            Tap(TABS + "m_objLegionMemberButton");
            Assert.Equal("Borin", Text(MEMBERS + "/m_objGrid/1/name"));
            Assert.Equal("4", Text(MEMBERS + "/m_objGrid/2/level"));

            Tap(MEMBERS + "/m_objGrid/1");
            Assert.False(Shown(MEMBERS));
            Tap(VIEW + "/m_objKickButton");
            Assert.Equal("Remove Borin from the legion?", Text(VIEW + "/MemberKickChangeInterface(Clone)/Info"));
            Tap(VIEW + "/MemberKickChangeInterface(Clone)", "OnClickSave");
            // Borin's row sends uid 21. Cyra's row sends 22 for the handover.
            Assert.Contains("legion.php?do=Out OutUid=21", log.ToString());
            Assert.Equal("The member was removed from the legion.", TakeInfoBox());
            // The member list is fetched once on open and once again after the kick.
            Assert.Equal(2, Count(log, "legion.php?do=GetMembers"));
            Assert.False(Shown(VIEW));
            Assert.True(Shown(MEMBERS));

            Tap(MEMBERS + "/m_objGrid/2");
            Tap(VIEW + "/m_objChangeButton");
            Assert.Equal("Hand over leadership of the legion to Cyra?", Text(VIEW + "/MemberKickChangeInterface(Clone)/Info"));
            Assert.Equal("You will become a regular member after the handover.", Text(VIEW + "/MemberKickChangeInterface(Clone)/warming"));
            Tap(VIEW + "/MemberKickChangeInterface(Clone)", "OnClickSave");
            Assert.Contains("legion.php?do=Transfer TransferUid=22", log.ToString());
            Assert.Equal("Legion leadership handed over.", TakeInfoBox());
            // After the handover the whole legion screen closes.
            Assert.False(Shown(SCREEN));

            // A fresh screen and log for the leave countdown.
            log = OpenLegion();
            Tap(TABS + "m_objLegionMemberButton");
            Tap(MEMBERS, "OnClickExit");
            string exit = MEMBERS + "/MemberExitInterface(Clone)";
            Assert.Equal("You are the legion leader. If you leave, the legion will be disbanded.", Text(exit + "/UpInfo"));
            Assert.Equal("You can confirm in 5 seconds.", Text(exit + "/lefttime"));
            Assert.False(Shown(exit + "/ClimeButton"));
            Engine.Run(3.1f);
            // The countdown rounds up: 5 - 3.1 = 1.9 shows as 2.
            Assert.Equal("You can confirm in 2 seconds.", Text(exit + "/lefttime"));
            Engine.Run(2);
            // Once the countdown ends the label goes and the confirm button can be tapped.
            Assert.False(Shown(exit + "/lefttime"));
            Tap(exit + "/ClimeButton");
            Assert.Contains("legion.php?do=Exit", log.ToString());
            // A leader's exit disbands the legion, so only the create tab is left.
            Assert.True(Shown(CREATE));
            Assert.True(Shown(TABS + "m_objLegionCreatButton"));
            Assert.False(Shown(TABS + "m_objMyLegionButton") || Shown(TABS + "m_objLegionMemberButton") || Shown(TABS + "m_objApplyButton") || Shown(TABS + "m_objTechButton"));
        }

        [Fact]
        public void TechnologyRewardsShowTheirCardAndStateAndTheClaimableOneIsClaimed()
        {
            StringWriter log = OpenLegion();
            Tap(TABS + "m_objTechButton");
            string rows = SCREEN + "/LegionTechnologyInterface(Clone)/m_objGrid/";
            Assert.Equal("Thornback Stag", Text(rows + "award_2/m_strAward"));
            Assert.Equal("Emblem level 2", Text(rows + "award_2/m_strDate"));
            Assert.Equal(Common.GetCardHeadPath("203"), Find(rows + "award_2/m_objTexHeader").GetComponent<UITexture>().mainTexture.name);
            Assert.True(Shown(rows + "award_2/stars/4"));
            Assert.False(Shown(rows + "award_2/stars/5"));
            // Row 1 is already claimed, row 2 can be claimed, and row 3 is unfinished with its
            // button disabled.
            Assert.Equal("rect_yidacheng", Sprite(rows + "award_1/get/m_objSpriteGet"));
            Assert.Equal("rect_kelingqu", Sprite(rows + "award_2/get/m_objSpriteGet"));
            Assert.Equal("rect_weiwancheng", Sprite(rows + "award_3/get/m_objSpriteGet"));
            Assert.False(Find(rows + "award_3/get").collider.enabled);

            // Tapping the unfinished row sends no claim.
            Tap(rows + "award_3", "getClick");
            Assert.Equal(0, Count(log, "legion.php?do=Award"));
            Tap(rows + "award_2/get");
            Assert.Contains("legion.php?do=Award Id=2", log.ToString());
            Assert.Equal("rect_yidacheng", Sprite(rows + "award_2/get/m_objSpriteGet"));

            // A left click on a row opens that row's card details.
            Tap(rows + "award_2", "OnLeftClick");
            Assert.Equal("Thornback Stag", Text("UIRoot/TiptopCardDetails(Clone)/m_TipCardMsg/m_labelName"));
        }

        [Fact]
        public void ServerRefusalsChangeNothing()
        {
            OpenLegion(state =>
            {
                foreach (string action in new[] { "Emblem", "SetInfo", "Award", "EntryFight" })
                {
                    // Each of these requests fails. The checks below show that nothing changes
                    // locally.
                    Fail(state, "legion.php?do=" + action);
                }
            });
            Tap(MY + "/m_objEditBtn");
            Type(MY + "/m_pobjInput", "Meet at dawn");
            Tap(MY + "/m_objEditBtn");
            Assert.Equal("Gather at the old road.", Text(MY + "/m_objMessageInfoTxt"));

            Tap(MY + "/m_objResign");
            Tap(SCREEN + "/RegistInterface(Clone)", "OnClickSave");
            Assert.Equal("1800", Text(MY + "/m_objLegionMoney"));
            Assert.True(Find(MY + "/m_objResign").collider.enabled);
            Tap(SCREEN + "/RegistInterface(Clone)", "OnClickBack");

            Tap(MY + "/m_objChangeEmblemButton");
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)/m_objGrids/badge0009");
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)", "OnClickSave");
            // A failed badge save shows no info box.
            Assert.Null(TakeInfoBox());
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)", "OnClickBack");
            Assert.Equal("flag_5", Sprite(MY + "/m_objBadge"));

            Tap(TABS + "m_objTechButton");
            Tap(SCREEN + "/LegionTechnologyInterface(Clone)/m_objGrid/award_2/get");
            Assert.Equal("rect_kelingqu", Sprite(SCREEN + "/LegionTechnologyInterface(Clone)/m_objGrid/award_2/get/m_objSpriteGet"));
            Assert.Null(Find("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void NoLegionGetsTheCreateTabAndARefusedCreateTakesNothing()
        {
            StringWriter log = OpenLegion(state =>
            {
                // LegionId "0" means the player has no legion, so the screen opens on create.
                state["legion.php?do=GetUserLegion"]["Data"]["LegionId"] = "0";
            });
            Assert.True(Shown(CREATE));
            Assert.True(Shown(TABS + "m_objLegionCreatButton"));
            Assert.False(Shown(TABS + "m_objMyLegionButton") || Shown(MY));
            Tap(CREATE + "/bingyuanBtn");
            Tap(CREATE, "onCreatLegionFun");
            Agree();
            // bingyuan is sent as Force=1. The empty name and description are sent as they are.
            Assert.Contains("legion.php?do=Create Force=1 Name= Desc=", log.ToString());
            // Cash stays at 300, so nothing was charged.
            Assert.Equal(300, UserData.Instance.Info.Cash);
            Assert.Null(Find("UIRoot/Loading(Clone)"));
            Assert.True(Shown(CREATE));
        }
    }
}
