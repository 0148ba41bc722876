using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LegionTests
    {
        const string SCREEN = "UIRoot/LegionTabControl(Clone)";
        const string TABS = SCREEN + "/LeftAnchormain/";
        const string MY = SCREEN + "/MyLegionInterface(Clone)";
        const string CREATE = SCREEN + "/CreatLegion(Clone)";
        const string MEMBERS = SCREEN + "/LegionMemberInterface(Clone)";
        const string VIEW = SCREEN + "/MemberViewInterface(Clone)";

        /// <summary>Logged in (the sample: leader of "Dawn Wardens"), the legion screen open over
        /// the screen where the login ends.</summary>
        static StringWriter OpenLegion(Action<JsonData> edit = null)
        {
            StringWriter log = TestSetup.LoggedIn(edit);
            UISystem.Instance.CreateLayer("Update/UpdateUI");
            UISystem.Instance.CreateLayer("Society/legion/LegionTabControl");
            Engine.Settle();
            return log;
        }

        static GameObject Go(string path)
        {
            return GameObject.Find(path);
        }

        static void Tap(string path, string message = "OnClick")
        {
            Go(path).SendMessage(message);
            Engine.Settle();
        }

        static void Type(string path, string text)
        {
            Go(path).GetComponent<UIInput>().text = text;
        }

        static string Label(string path)
        {
            return Go(path).GetComponent<UILabel>().text;
        }

        static string Sprite(string path)
        {
            return Go(path).GetComponent<UISprite>().spriteName;
        }

        /// <summary>The text of the open info box, which is then closed; null when none is open.</summary>
        static string Box()
        {
            GameObject box = Go("UIRoot/Alpha_MsgBox(Clone)");
            if (box == null)
            {
                return null;
            }
            string text = box.transform.Find("info").GetComponent<UILabel>().text;
            Tap("UIRoot/Alpha_MsgBox(Clone)");
            return text;
        }

        static void Agree()
        {
            Tap("UIRoot/Agree_Cancel_MsgBox(Clone)", "OnSureButton");
        }

        static int Count(StringWriter log, string part)
        {
            return Regex.Matches(log.ToString(), Regex.Escape(part)).Count;
        }

        static bool Shown(string path)
        {
            return Go(path) != null;
        }

        static void Member(JsonData state)
        {
            state["legion.php?do=GetUserLegion"]["Data"]["Duty"] = 2;
        }

        [Fact]
        public void CreateRefusesTheBlockedFactionAndBadNamesThenTakesTheCostAndShowsTheMembersTabs()
        {
            StringWriter log = OpenLegion(Member);
            Tap(TABS + "m_objLegionMemberButton");
            Tap(MEMBERS, "OnClickExit");
            Tap(MEMBERS + "/MemberExitInterface(Clone)/ClimeButton");
            Assert.True(Shown(TABS + "m_objLegionCreatButton"));
            Assert.False(Shown(TABS + "m_objMyLegionButton") || Shown(TABS + "m_objTechButton"));

            Tap(CREATE + "/huoshanBtn");
            Assert.Equal("This faction has too many players. Please choose another one.", Box());
            Assert.False(Shown(CREATE + "/huoshanfarme"));
            Tap(CREATE + "/zhaozeBtn");
            Assert.True(Shown(CREATE + "/zhaozefarme"));
            foreach (string bad in new[] { "Iron Fist", "Iron@Fist", "Iron.Fist", "TheAdmins", "shitlords" })
            {
                Type(CREATE + "/m_pobjInput", bad);
                Tap(CREATE, "onCreatLegionFun");
                Assert.Equal("The name contains words or characters that are not allowed.", Box());
            }
            Assert.Equal(0, Count(log, "legion.php?do=Create"));

            Type(CREATE + "/m_pobjInput", "IronFist");
            Type(CREATE + "/m_pobjInput2", "We hold the marsh.");
            Tap(CREATE, "onCreatLegionFun");
            Go("UIRoot/Agree_Cancel_MsgBox(Clone)").SendMessage("OnSureButton");
            for (int i = 0; i < 500 && UserData.Instance.Info.Cash == 300; i++)
            {
                Engine.Step(0.02f);
                Thread.Sleep(5);
            }
            Assert.Equal(200, UserData.Instance.Info.Cash);
            Assert.Contains("legion.php?do=Create Force=3 Name=IronFist Desc=We hold the marsh.", log.ToString());
            Engine.Settle();
            Assert.False(Shown(TABS + "m_objLegionCreatButton"));
            Assert.True(Shown(TABS + "m_objMyLegionButton") && Shown(TABS + "m_objLegionMemberButton") && Shown(TABS + "m_objApplyButton") && Shown(TABS + "m_objTechButton"));
            Assert.Equal("Dawn Wardens", Label(MY + "/m_objLegionName"));
        }

        [Fact]
        public void MyLegionShowsTheLegionAndTheLeaderSavesTheNotice()
        {
            StringWriter log = OpenLegion();
            Assert.Equal("Dawn Wardens", Label(MY + "/m_objLegionName"));
            Assert.Equal("2", Label(MY + "/m_objLegionLev"));
            Assert.Equal("1800", Label(MY + "/m_objLegionMoney"));
            Assert.Equal("14", Label(MY + "/m_objLegionRank"));
            Assert.Equal("12", Label(MY + "/m_objLegionNum"));
            Assert.Equal("Gather at the old road.", Label(MY + "/m_objMessageInfoTxt"));
            Assert.Equal("legion_frame02", Sprite(MY + "/m_objBadgeFrame"));
            Assert.Equal("flag_5", Sprite(MY + "/m_objBadge"));
            Assert.False(Go(MY + "/m_pobjInput").collider.enabled);

            Tap(MY + "/m_objEditBtn");
            Assert.True(Go(MY + "/m_pobjInput").collider.enabled);
            Assert.Equal("rect_baocun", Sprite(MY + "/m_objEditBtn"));
            Type(MY + "/m_pobjInput", "Meet at dawn");
            Tap(MY + "/m_objEditBtn");
            Assert.Contains("legion.php?do=SetInfo Content=Meet at dawn Type=2", log.ToString());
            Assert.Equal("Meet at dawn", Label(MY + "/m_objMessageInfoTxt"));
            Assert.False(Go(MY + "/m_pobjInput").collider.enabled);
            Assert.Null(Go("UIRoot/Loading(Clone)"));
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
            Assert.Equal("Borin", Label(VIEW + "/m_labelName"));
            Assert.False(Shown(VIEW + "/m_objKickButton") || Shown(VIEW + "/m_objChangeButton"));

            OpenLegion(state => state["legion.php?do=GetLegions"]["Data"]["MyLegion"]["LegionLevel"] = 10);
            Assert.True(Shown(MY + "/m_ButtonChange") && Shown(MY + "/LegionChangeNameBtnView(Clone)"));
            Assert.False(Shown(MY + "/ButtonLevelUpClan"));
            Tap(MY, "OnClickUpClan");
            Assert.False(Shown(SCREEN + "/RegistInterface(Clone)"));
            Tap(TABS + "m_objLegionMemberButton");
            Tap(MEMBERS + "/m_objGrid/0");
            Assert.False(Shown(VIEW + "/m_objKickButton"));
        }

        [Fact]
        public void BadgePickedFromFiftyIsSaved()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/m_objChangeEmblemButton");
            string badges = SCREEN + "/ChangeBadgeInterface(Clone)/m_objGrids";
            Assert.False(Shown(MY));
            Assert.Equal(50, Go(badges).transform.childCount);
            Assert.Equal("flag_50", Sprite(badges + "/badge0050/m_objPic"));
            Assert.True(Shown(badges + "/badge0001/selectfram"));
            Tap(badges + "/badge0007");
            Assert.False(Shown(badges + "/badge0001/selectfram"));
            Assert.True(Shown(badges + "/badge0007/selectfram"));
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)", "OnClickSave");
            Assert.Contains("legion.php?do=Emblem Emblem=7", log.ToString());
            Assert.Equal("Legion flag changed.", Box());
            Assert.False(Shown(SCREEN + "/ChangeBadgeInterface(Clone)"));
            Assert.Equal("flag_7", Sprite(MY + "/m_objBadge"));
        }

        [Fact]
        public void FactionChangeOnlyWhenTheServerAllowsShowsThePriceAndChangesTheFrame()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/m_ButtonChange");
            string group = SCREEN + "/ChangeGroupInterface(Clone)";
            Assert.Equal("200", Label(group + "/pricesp"));
            Transform cells = Go(group + "/m_objGrids").transform;
            Assert.Equal(3, cells.childCount);
            Assert.Equal(new[] { "bingyuan", "zhaoze", "huoshan" }, new[] { 0, 1, 2 }.Select(i => cells.GetChild(i).Find("m_objPic").GetComponent<UISprite>().spriteName));
            Tap(group, "OnClickSave");
            Assert.Equal(0, Count(log, "legion.php?do=ChangeForce"));
            cells.GetChild(2).gameObject.SendMessage("OnClick");
            Tap(group, "OnClickSave");
            Assert.Contains("legion.php?do=ChangeForce Force=4", log.ToString());
            Assert.Equal("Legion faction changed.", Box());
            Assert.Equal("legion_frame04", Sprite(MY + "/m_objBadgeFrame"));

            OpenLegion(state => state["forcefight.php?do=GetChangeStatus"]["CurrentStatus"] = "1");
            Tap(MY + "/m_ButtonChange");
            Assert.Equal("The legion's faction cannot be changed right now.", Box());
            Assert.False(Shown(SCREEN + "/ChangeGroupInterface(Clone)"));
        }

        [Fact]
        public void SloganWithASensitiveWordIsRefusedElseSent()
        {
            StringWriter log = OpenLegion();
            Tap(SCREEN + "/LegionTab", "OnSlogan");
            string slogan = MY + "/ChangeSloganInterface(Clone)";
            Assert.Equal("Hold the line, share the spoils.", Label(slogan + "/input/m_objSlogan"));
            Type(slogan + "/input", "Beat that IDIOT");
            Tap(slogan, "OnClickSure");
            Assert.Equal("The text contains words that are not allowed.", Box());
            Assert.Equal(0, Count(log, "legion.php?do=Slogan"));
            Type(slogan + "/input", "Stand together");
            Tap(slogan, "OnClickSure");
            Assert.Contains("legion.php?do=Slogan Slogan=Stand together", log.ToString());
            Assert.Equal("Legion slogan updated.", Box());
            Assert.False(Shown(slogan));
        }

        [Fact]
        public void RenameKeepsTheLanguageLimitRefusesSymbolsAndShowsTheNewName()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/LegionChangeNameBtnView(Clone)", "OnShowChangeLegionNameView");
            string rename = MY + "/ChangeLegionViewName(Clone)";
            Assert.Equal("Dawn Wardens", Label(rename + "/oldName"));
            Tap(rename, "OnClickConfirm");
            Assert.Equal("Please enter a new name.", Box());
            Type(rename + "/newNameInput", "Night#Owls");
            Tap(rename, "OnClickConfirm");
            Assert.Equal("The name contains words or characters that are not allowed.", Box());
            Type(rename + "/newNameInput", "NightOwlsOfTheNorth");
            Assert.Equal("NightOwlsOfT", Label(rename + "/newNameInput/newname"));
            Tap(rename, "OnClickConfirm");
            Agree();
            Assert.Contains("legion.php?do=ChangeName Name=NightOwlsOfT", log.ToString());
            Assert.Equal("NightOwlsOfT", Label(MY + "/m_objLegionName"));
            Assert.False(Shown(rename));
            Assert.True(Shown(MY));
        }

        [Fact]
        public void MailNeedsATitleAndATextAndIsClearedWhenSent()
        {
            StringWriter log = OpenLegion();
            Tap(TABS + "m_objApplyButton");
            string mail = SCREEN + "/LegionApplyInterface(Clone)";
            Type(mail + "/m_pobjInput", "War council");
            Tap(mail, "OnAckApplyLegion");
            Assert.Equal("Please enter a title and a message.", Box());
            Type(mail + "/m_pobjInput2", "Tonight at nine.");
            Tap(mail, "OnAckApplyLegion");
            Assert.Contains("legion.php?do=SendMail Title=War council Content=Tonight at nine.", log.ToString());
            Assert.Equal("Legion mail sent.", Box());
            Assert.Equal("", Label(mail + "/m_pobjInput/m_objTitle"));
            Assert.Equal("", Label(mail + "/m_pobjInput2/m_objMessage"));
        }

        [Fact]
        public void SignUpAndLevelUpShowTheCostAndUpdateTheLegion()
        {
            StringWriter log = OpenLegion();
            Tap(MY + "/m_objResign");
            string regist = SCREEN + "/RegistInterface(Clone)";
            Assert.Equal("Entering the faction war costs 500 legion resources. Enter?", Label(regist + "/m_pobjLabelHint"));
            Assert.Null(Go("UIRoot/Loading(Clone)"));
            Tap(regist, "OnClickSave");
            Assert.Contains("legion.php?do=EntryFight", log.ToString());
            Assert.Equal("Your legion has entered the faction war.", Box());
            Assert.Equal("1300", Label(MY + "/m_objLegionMoney"));
            Assert.Equal("round_cansai_hui", Sprite(MY + "/m_objResign/sprite"));
            Assert.False(Go(MY + "/m_objResign").collider.enabled);
            Assert.False(Shown(regist));

            Tap(MY + "/ButtonLevelUpClan");
            Assert.Equal("Upgrading the legion costs 1000 legion resources. Upgrade?", Label(regist + "/m_pobjLabelHint"));
            Assert.False(Shown(regist + "/warming"));
            Tap(regist, "OnClickSave");
            Assert.Contains("legion.php?do=UpLevel", log.ToString());
            Assert.Equal("3", Label(MY + "/m_objLegionLev"));
            Assert.Equal("300", Label(MY + "/m_objLegionMoney"));
            Assert.False(Shown(regist));
            Assert.Null(Go("UIRoot/Loading(Clone)"));

            OpenLegion(state => state["legion.php?do=GetLegions"]["Data"]["MyLegion"]["AddCountryWarBtnShow"] = "1");
            Assert.False(Go(MY + "/m_objResign").collider.enabled);
            Tap(MY, "ClickBaoMing");
            Assert.Equal("Your legion has entered the faction war.", Box());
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
            Assert.Equal("legion_frame01", Sprite(up + "/m_objOldFrame"));
            Assert.Equal("legion_frame02", Sprite(up + "/m_objNewFrame"));
            Assert.Equal("flag_5", Sprite(up + "/m_objNewEmblem"));
            Assert.Equal("Emblem level 1", Label(up + "/m_objLine1"));
            Assert.Equal("Next level: 50 cash, 10 members, 1000 contribution, 100 honour", Label(up + "/m_objLine2"));
            Tap(up + "/m_objButtonUpgrade");
            Assert.Contains("legion.php?do=UpEmblem", log.ToString());
            Assert.Equal("Legion emblem upgraded!", Box());
            Assert.Equal(250, UserData.Instance.Info.Cash);
            Assert.Equal("legion_frame03", Sprite(up + "/m_objNewFrame"));
            Assert.Equal("Emblem level 2", Label(up + "/m_objLine1"));
            Assert.Equal("Next level: 100 cash, 15 members, 3000 contribution, 300 honour", Label(up + "/m_objLine2"));
            Assert.Null(Go("UIRoot/Loading(Clone)"));
            Tap(up + "/m_objButtonUpgrade");
            Tap(up + "/m_objButtonUpgrade");
            Tap(up + "/m_objButtonUpgrade");
            Assert.Equal("legion_frame05", Sprite(up + "/m_objOldFrame"));
            Assert.Equal("The legion emblem is at its highest level.", Label(up + "/m_objLine1"));
            Assert.False(Shown(up + "/m_objButtonUpgrade"));
            Tap(up, "OnClickBack");
            Assert.True(Shown(SCREEN + "/LegionTechnologyInterface(Clone)"));

            OpenLegion(state => state["legion.php?do=GetLegions"]["Data"]["MyLegion"]["EmblemLevel"] = 5);
            Tap(TABS + "m_objTechButton");
            Tap(SCREEN + "/LegionTechnologyInterface(Clone)", "OnClickUpgrade");
            Assert.Equal("legion_frame05", Sprite(up + "/m_objNewFrame"));
            Assert.Equal("The legion emblem is at its highest level.", Label(up + "/m_objLine1"));
            Assert.False(Shown(up + "/m_objButtonUpgrade"));
        }

        [Fact]
        public void LeaderWaitsOutTheCountdownToLeaveKicksAndHandsOver()
        {
            StringWriter log = OpenLegion();
            Tap(TABS + "m_objLegionMemberButton");
            Assert.Equal("Borin", Label(MEMBERS + "/m_objGrid/1/name"));
            Assert.Equal("4", Label(MEMBERS + "/m_objGrid/2/level"));

            Tap(MEMBERS + "/m_objGrid/1");
            Assert.False(Shown(MEMBERS));
            Tap(VIEW + "/m_objKickButton");
            Assert.Equal("Remove Borin from the legion?", Label(VIEW + "/MemberKickChangeInterface(Clone)/Info"));
            Tap(VIEW + "/MemberKickChangeInterface(Clone)", "OnClickSave");
            Assert.Contains("legion.php?do=Out OutUid=21", log.ToString());
            Assert.Equal("The member was removed from the legion.", Box());
            Assert.Equal(2, Count(log, "legion.php?do=GetMembers"));
            Assert.False(Shown(VIEW));
            Assert.True(Shown(MEMBERS));

            Tap(MEMBERS + "/m_objGrid/2");
            Tap(VIEW + "/m_objChangeButton");
            Assert.Equal("Hand over leadership of the legion to Cyra?", Label(VIEW + "/MemberKickChangeInterface(Clone)/Info"));
            Assert.Equal("You will become a regular member after the handover.", Label(VIEW + "/MemberKickChangeInterface(Clone)/warming"));
            Tap(VIEW + "/MemberKickChangeInterface(Clone)", "OnClickSave");
            Assert.Contains("legion.php?do=Transfer TransferUid=22", log.ToString());
            Assert.Equal("Legion leadership handed over.", Box());
            Assert.False(Shown(SCREEN));

            log = OpenLegion();
            Tap(TABS + "m_objLegionMemberButton");
            Tap(MEMBERS, "OnClickExit");
            string exit = MEMBERS + "/MemberExitInterface(Clone)";
            Assert.Equal("You are the legion leader. If you leave, the legion will be disbanded.", Label(exit + "/UpInfo"));
            Assert.Equal("You can confirm in 5 seconds.", Label(exit + "/lefttime"));
            Assert.False(Shown(exit + "/ClimeButton"));
            Engine.Run(3.1f);
            Assert.Equal("You can confirm in 2 seconds.", Label(exit + "/lefttime"));
            Engine.Run(2);
            Assert.False(Shown(exit + "/lefttime"));
            Tap(exit + "/ClimeButton");
            Assert.Contains("legion.php?do=Exit", log.ToString());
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
            Assert.Equal("Thornback Stag", Label(rows + "award_2/m_strAward"));
            Assert.Equal("Emblem level 2", Label(rows + "award_2/m_strDate"));
            Assert.Equal(Common.GetCardHeadPath("203"), Go(rows + "award_2/m_objTexHeader").GetComponent<UITexture>().mainTexture.name);
            Assert.True(Shown(rows + "award_2/stars/4"));
            Assert.False(Shown(rows + "award_2/stars/5"));
            Assert.Equal("rect_yidacheng", Sprite(rows + "award_1/get/m_objSpriteGet"));
            Assert.Equal("rect_kelingqu", Sprite(rows + "award_2/get/m_objSpriteGet"));
            Assert.Equal("rect_weiwancheng", Sprite(rows + "award_3/get/m_objSpriteGet"));
            Assert.False(Go(rows + "award_3/get").collider.enabled);

            Tap(rows + "award_3", "getClick");
            Assert.Equal(0, Count(log, "legion.php?do=Award"));
            Tap(rows + "award_2/get");
            Assert.Contains("legion.php?do=Award Id=2", log.ToString());
            Assert.Equal("rect_yidacheng", Sprite(rows + "award_2/get/m_objSpriteGet"));

            Tap(rows + "award_2", "OnLeftClick");
            Assert.Equal("Thornback Stag", Label("UIRoot/TiptopCardDetails(Clone)/m_TipCardMsg/m_labelName"));
        }

        [Fact]
        public void ServerRefusalsChangeNothing()
        {
            OpenLegion(state =>
            {
                foreach (string action in new[] { "Emblem", "SetInfo", "Award", "EntryFight" })
                {
                    state["legion.php?do=" + action] = JsonMapper.ToObject("{\"Error\":\"refused\",\"ErrorType\":\"1\"}");
                }
            });
            Tap(MY + "/m_objEditBtn");
            Type(MY + "/m_pobjInput", "Meet at dawn");
            Tap(MY + "/m_objEditBtn");
            Assert.Equal("Gather at the old road.", Label(MY + "/m_objMessageInfoTxt"));

            Tap(MY + "/m_objResign");
            Tap(SCREEN + "/RegistInterface(Clone)", "OnClickSave");
            Assert.Equal("1800", Label(MY + "/m_objLegionMoney"));
            Assert.True(Go(MY + "/m_objResign").collider.enabled);
            Tap(SCREEN + "/RegistInterface(Clone)", "OnClickBack");

            Tap(MY + "/m_objChangeEmblemButton");
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)/m_objGrids/badge0009");
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)", "OnClickSave");
            Assert.Null(Box());
            Tap(SCREEN + "/ChangeBadgeInterface(Clone)", "OnClickBack");
            Assert.Equal("flag_5", Sprite(MY + "/m_objBadge"));

            Tap(TABS + "m_objTechButton");
            Tap(SCREEN + "/LegionTechnologyInterface(Clone)/m_objGrid/award_2/get");
            Assert.Equal("rect_kelingqu", Sprite(SCREEN + "/LegionTechnologyInterface(Clone)/m_objGrid/award_2/get/m_objSpriteGet"));
            Assert.Null(Go("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void NoLegionGetsTheCreateTabAndARefusedCreateTakesNothing()
        {
            StringWriter log = OpenLegion(state =>
            {
                state["legion.php?do=GetUserLegion"]["Data"]["LegionId"] = "0";
            });
            Assert.True(Shown(CREATE));
            Assert.True(Shown(TABS + "m_objLegionCreatButton"));
            Assert.False(Shown(TABS + "m_objMyLegionButton") || Shown(MY));
            Tap(CREATE + "/bingyuanBtn");
            Tap(CREATE, "onCreatLegionFun");
            Agree();
            Assert.Contains("legion.php?do=Create Force=1 Name= Desc=", log.ToString());
            Assert.Equal(300, UserData.Instance.Info.Cash);
            Assert.Null(Go("UIRoot/Loading(Clone)"));
            Assert.True(Shown(CREATE));
        }
    }
}
