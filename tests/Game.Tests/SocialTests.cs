// Mail, support ticket, help, update notes, web view, friends, soft-blog tab.
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// Instantiated views carry Unity's "(Clone)" suffix, so every path here names the clone
        /// and not the prefab.
        /// </summary>
        const string MAIL = "UIRoot/Menu_Mail(Clone)";
        /// <summary>
        /// Mail rows are named with four digits ("0000"), while the update-notes and friend grids
        /// below use three ("000"). The paths must match each grid's own naming.
        /// </summary>
        const string MAILS = MAIL + "/m_objMailRecordList/m_objDraagablePanel/m_objListGrids/";
        const string FORM = MAIL + "/Complaint(Clone)";
        const string HELP = "UIRoot/Menu_HelpInterface(Clone)";
        const string NOTES = "UIRoot/UpdateRecordInterface(Clone)";
        const string FRIENDS = "UIRoot/friendList(Clone)";
        const string SEARCH = "UIRoot/friendSearchInterface(Clone)";

        /// <summary>Opens the view above the screen it is opened from (the root layer).</summary>
        static void Open(string view)
        {
            Root();
            UISystem.Instance.CreateLayer(view);
            Engine.Settle();
        }

        static void Root()
        {
            // The main interface is created only when nothing is on top, so every view opens above
            // a root layer whether or not an earlier step already made one.
            if (UISystem.Instance.Top == null)
            {
                UISystem.Instance.CreateLayer("MainInterface/MainInterface");
            }
        }

        static string Message()
        {
            return Text("UIRoot/Alpha_MsgBox(Clone)/info");
        }

        [Fact]
        public void MailListsMessagesMarksTheOpenedOneReadAndDeletesIt()
        {
            // The unread count starts at 2 so that the final check for 0 shows it is really
            // cleared by the screen and is not just a default.
            var log = LoggedIn(state => state["user.php?do=GetUserinfo"]["Data"]["NewEmail"] = 2);
            Open("MainInterface/Menu_Mail");
            Assert.Equal("2024-05-02 Welcome to the game", Text(MAILS + "0000/m_objRecordName"));
            Assert.Equal("icon_new", Sprite(MAILS + "0000/m_objStatusIcon"));
            Assert.Equal("button_round_down", Sprite(MAILS + "0001/m_objStatusIcon"));

            Tap(MAILS + "0000", "OnClickRecord");
            // While the detail is open the opened row is not found, so the detail takes the list's
            // place.
            Assert.Null(Find(MAILS + "0000"));
            Assert.Equal("Welcome to the game", Text(MAIL + "/m_objTitle"));
            Assert.Equal("Welcome, summoner!\r\nYour first gift is waiting in the rewards screen.", Text(MAIL + "/m_objDetailObj/detail/m_objDetailContent"));
            Tap(MAIL, "OnClickBack");
            // The read request is checked only after going back, so the test does not depend on
            // whether it is sent on open or on close.
            Assert.Contains("ticket.php?do=ReadTicket", log.ToString());
            Assert.Contains("TicketPostId=31", log.ToString());
            Assert.Equal("button_round_down", Sprite(MAILS + "0000/m_objStatusIcon"));

            Tap(MAILS + "0002", "OnClickRecord");
            // Inside a mail's detail the report button shows this sprite and acts as delete. From
            // the list the same handler opens the complaint form, as in the ticket test.
            Assert.Equal("round_shanchu", Sprite(MAIL + "/right_buttons/m_Report/m_uiSpriteButtonBackground1"));
            Tap(MAIL, "OnClickComplaintOrDel");
            Assert.Contains("TicketPostId=33", log.ToString());
            Assert.Null(Find(MAILS + "0002"));
            // Only the deleted row disappears; the row before it stays.
            Assert.NotNull(Find(MAILS + "0001"));

            Tap(MAIL, "OnClickBack");
            Assert.Null(Find(MAIL));
            Assert.Equal(0, UserData.Instance.Info.NewEmail);
        }

        [Fact]
        public void ReportOpensTheFormStraightAwayAndClosesTheMailWithIt()
        {
            var log = LoggedIn();
            UserData.Instance.ShowReport = true;
            Open("MainInterface/Menu_Mail");
            Assert.NotNull(Find(FORM));
            // With ShowReport set, the form opens without fetching the mail list.
            Assert.DoesNotContain("GetTicket", log.ToString());

            Tap(FORM, "OnClickBack");
            // The check comes after running the engine for 0.2, so the mail screen does not have
            // to close within the same step.
            Engine.Run(0.2f);
            Assert.Null(Find(MAIL));
        }

        [Fact]
        public void TicketIsSentWhenFilledAndRefusedWhenEmpty()
        {
            var log = LoggedIn();
            Open("MainInterface/Menu_Mail");
            Tap(MAIL, "OnClickComplaintOrDel");
            Find(FORM + "/m_objInputTitle").GetComponent<UIInput>().text = "Card missing";
            Tap(FORM, "OnClickSend");
            Assert.Contains("SetTicket", log.ToString());
            // With a title but no content, the form stays open and no message box appears.
            Assert.NotNull(Find(FORM));
            Assert.Null(Find("UIRoot/Alpha_MsgBox(Clone)"));

            Find(FORM + "/m_objInputContent").GetComponent<UIInput>().text = "My card 204 is gone.";
            Tap(FORM, "OnClickSend");
            // The log lists Content before Title on one line, and this assertion depends on that
            // order.
            Assert.Contains("Content=My card 204 is gone. Title=Card missing", log.ToString());
            Assert.Equal("Sent successfully.", Message());
            Assert.Null(Find(FORM));
            Assert.NotNull(Find(MAIL));
        }

        [Fact]
        public void HelpListsTheTopicsOfTheLanguageAndShowsOne()
        {
            Fresh();
            Open("MainInterface/Menu_HelpInterface");
            string rows = HELP + "/m_objHelpRecordList/list/m_objListGrids/";
            Assert.Equal("Cards", Text(rows + "0000/m_objRecordName"));
            // The help list holds five topics for the current language.
            Assert.Equal(5, Find(rows.TrimEnd('/')).transform.childCount);

            Tap(rows + "0003", "OnClickRecord");
            Assert.Equal("Energy", Text(HELP + "/m_objTitle"));
            Assert.StartsWith("Exploring a stage costs energy.", Text(HELP + "/m_objDetailObj/detail/m_objDetailContent"));
            Tap(HELP, "OnClickBack");
            Assert.Null(Find(HELP + "/m_objDetailObj"));
            Assert.NotNull(Find(rows + "0003"));
        }

        [Fact]
        public void UpdateNotesListAndShowOne()
        {
            LoggedIn();
            Open("MainInterface/UpdateRecordInterface");
            string rows = NOTES + "/m_objUpdateList/m_objListGrids/";
            Assert.Equal("Version 1.2: Legion wars", Text(rows + "000/m_objRecordName"));
            Assert.Null(Find(NOTES + "/m_obj"));

            Tap(rows + "001", "OnClickRecord");
            Assert.Equal("Version 1.1: Friends", Text(NOTES + "/m_objTitle"));
            Assert.Equal("Add friends and send them energy every day.\r\n\r\nSearch players by nickname.", Text(NOTES + "/m_objDetailObj/m_objDetailContent"));
            // The first back closes the note's detail and returns to the list; the second back
            // closes the screen.
            Tap(NOTES, "OnClickBack");
            Assert.NotNull(Find(rows + "001"));
            Tap(NOTES, "OnClickBack");
            Assert.Null(Find(NOTES));
        }

        [Fact]
        public void WebViewLoadsThePageInsideTheCameraAndCloses()
        {
            Fresh();
            Root();
            // The camera viewport is inset by 0.125 on every side. The web view's margins follow
            // from it: left and right come out equal (130), while top and bottom differ (118 and
            // 90).
            Find("UIRoot/Camera").GetComponent<Camera>().rect = new Rect(0.125f, 0.125f, 0.75f, 0.75f);
            UISystem.Instance.CreateLayer("Activity/WebViewBar", layer => layer.GetComponent<WebViewBar>().Enter("http://example.com/event"));
            Engine.Settle();
            WebViewObject web = Find("WebViewObject").GetComponent<WebViewObject>();
            Assert.Equal("http://example.com/event", web.Url);
            Assert.True(web.Visible);
            Assert.Equal(new int[] { 130, 118, 130, 90 }, new int[] { web.Left, web.Top, web.Right, web.Bottom });

            Tap("UIRoot/WebViewBar(Clone)", "OnClickClose");
            Assert.Null(Find("UIRoot/WebViewBar(Clone)"));
            Assert.Null(Find("WebViewObject"));
            // The reference outlives the destroyed object, so visibility can still be read after
            // the close.
            Assert.False(web.Visible);
        }

        [Fact]
        public void FriendRowShowsTheFriendAndOpensTheDetails()
        {
            LoggedIn();
            Open("Society/friend/friendList");
            string row = FRIENDS + "/list/m_objGrids/000/";
            Assert.Equal("Borin", Text(row + "m_objName"));
            Assert.Equal("75%", Text(row + "m_objWinRate"));
            Assert.Equal("52", Text(row + "m_objRank"));
            Assert.Equal("Level 8", Text(row + "m_objLevel"));
            Assert.Equal("rect_lingqu", Sprite(row + "lingqu/m_objEnergySurplusBackground"));
            string other = FRIENDS + "/list/m_objGrids/001/";
            // A friend without a rank shows "-", and that friend's energy button is greyed and
            // disabled.
            Assert.Equal("-", Text(other + "m_objRank"));
            Assert.Equal("lingqu_hui", Sprite(other + "lingqu/m_objEnergySurplusBackground"));
            Assert.False(Find(other + "lingqu").GetComponent<UIButton>().enabled);

            Tap(row.TrimEnd('/'), "OnClickFriend");
            Assert.Equal("Borin", Text("UIRoot/FriendDetailInterface(Clone)/m_objName"));
        }

        [Fact]
        public void AddFriendsListsRefreshesSearchesAndSendsARequest()
        {
            var log = LoggedIn();
            Open("Society/friend/friendList");
            Tap(FRIENDS, "OnClickAddFriend");
            string rows = SEARCH + "/m_List/m_objGrids/";
            // The label reads current friends over the limit.
            Assert.Equal("2/30", Text(SEARCH + "/m_objLabelFriendCnt"));
            Assert.Equal("Kara", Text(rows + "000/m_objName"));
            Assert.Equal(3, Find(rows.TrimEnd('/')).transform.childCount);

            Tap(SEARCH, "OnClickFreshButton");
            // Split gives one more piece than there are matches. Two calls (one on open, one on
            // refresh) give three pieces, so Length - 1 is 2.
            Assert.Equal(2, log.ToString().Split("GetAddFriends").Length - 1);
            Assert.Equal(3, Find(rows.TrimEnd('/')).transform.childCount);

            Find(SEARCH + "/m_bojSearchLabel").GetComponent<UIInput>().text = " kai ";
            Tap(SEARCH, "OnSearchButton");
            Assert.Contains("friend.php?do=Search", log.ToString());
            // Removing "\r" makes the check independent of line endings. The "\n" right after
            // "kai" proves the surrounding spaces were trimmed.
            Assert.Contains("NickName=kai\n", log.ToString().Replace("\r", ""));
            Assert.Equal("Kaira", Text(rows + "001/m_objName"));
            // The search result replaces the suggestion list: two rows instead of three.
            Assert.Equal(2, Find(rows.TrimEnd('/')).transform.childCount);

            Tap(rows + "001", "OnClick");
            Tap(SEARCH, "OnClickApplyButton");
            Assert.Contains("FUid=2202", log.ToString());
            Assert.Equal("Friend request sent.", Message());

            Tap(SEARCH, "OnClickBackButton");
            // Going back reloads the friend list, which gives the second GetFriends call after the
            // one on open.
            Assert.Equal(2, log.ToString().Split("GetFriends").Length - 1);
        }

        [Fact]
        public void FriendRequestIsRefusedForNobodyAndForOneself()
        {
            // Uid 2101 makes the first suggested player the user themselves.
            var log = LoggedIn(state => state["user.php?do=GetUserinfo"]["Data"]["Uid"] = "2101");
            Open("Society/friend/friendList");
            Tap(FRIENDS, "OnClickAddFriend");
            Tap(SEARCH, "OnClickApplyButton");
            Assert.Equal("Please select a player first.", Message());
            // The box is closed so the next Message() reads the new prompt and not this one.
            UISystem.Instance.DestroyMessageBox(Find("UIRoot/Alpha_MsgBox(Clone)"));

            Tap(SEARCH + "/m_List/m_objGrids/000", "OnClick");
            Tap(SEARCH, "OnClickApplyButton");
            Assert.Equal("You cannot add yourself as a friend.", Message());
            Assert.DoesNotContain("friend.php?do=Apply", log.ToString());
        }

        [Fact]
        public void EmptySearchIsRefusedAndLeavesTheListEmpty()
        {
            var log = LoggedIn();
            Open("Society/friend/friendList");
            Tap(FRIENDS, "OnClickAddFriend");
            Tap(SEARCH, "OnSearchButton");
            // An empty search is still sent, and the list ends up empty.
            Assert.Contains("friend.php?do=Search", log.ToString());
            Assert.Equal(0, Find(SEARCH + "/m_List/m_objGrids").transform.childCount);
        }

        [Fact]
        public void SoftBlogTabsOpenSignInActivitiesAndRechargeAndClose()
        {
            LoggedIn();
            const string BLOG = "UIRoot/SoftBlogInterface(Clone)";
            Open("Activity/SoftBlogInterface");
            Assert.Equal("lanse", Sprite(BLOG + "/m_objbackground_button_SoftBlog"));
            Tap(BLOG, "OnClickSignAward");
            Assert.NotNull(Find("UIRoot/SignAwardInterfaceEx(Clone)"));
            Assert.Null(Find(BLOG));

            Open("Activity/SoftBlogInterface");
            Tap(BLOG, "OnClickActivity");
            Assert.NotNull(Find("UIRoot/ActivityInterfaceEx(Clone)"));

            Open("Activity/SoftBlogInterface");
            Tap(BLOG, "OnClickBuy");
            Assert.NotNull(Find("UIRoot/NewRecharge(Clone)"));
            // Buy from this tab sets ShowMenuVip to 2; the buy message box's Recharge button sets
            // it to 3.
            Assert.Equal(2, UserData.Instance.ShowMenuVip);

            Open("Activity/SoftBlogInterface");
            Tap(BLOG, "OnClickClose");
            Assert.Null(Find(BLOG));
            Assert.NotNull(Find("UIRoot/NewRecharge(Clone)"));
        }

        [Theory]
        [InlineData("0", "icon_new")]
        [InlineData("1", "button_round_down")]
        [InlineData("2", "keep")]
        public void MailRowMarksNewAndReadAndKeepsItsIconOtherwise(string status, string icon)
        {
            Fresh();
            GameObject row = (GameObject)Object.Instantiate(Resources.Load("MainInterface/MailRecord"));
            MailRecord record = row.GetComponent<MailRecord>();
            // The icon is preset so that a status other than "0" or "1" can be shown to leave it
            // unchanged.
            record.m_objStatusIcon.spriteName = "keep";
            JsonData data = JsonMapper.ToObject("{\"AddDate\":\"2024-05-02\",\"Title\":\"Hi\",\"Status\":\"" + status + "\",\"TicketPostId\":\"7\",\"Content\":\"\"}");
            record.Init(data, null);
            Assert.Equal(icon, record.m_objStatusIcon.spriteName);
            Assert.Equal("2024-05-02 Hi", record.m_objRecordName.text);
        }

        [Theory]
        [InlineData("ticket.php?do=GetTicket", "MainInterface/Menu_Mail", "Menu_Mail")]
        [InlineData("record.php?do=GetUpdateRecords", "MainInterface/UpdateRecordInterface", "UpdateRecordInterface")]
        [InlineData("friend.php?do=GetAddFriends", "Society/friend/friendSearchInterface", "friendSearchInterface")]
        public void ScreenClosesWhenItsListFails(string endpoint, string view, string name)
        {
            // Fail makes only this endpoint answer with an error. The screen that loads from it
            // closes itself.
            LoggedIn(state => Fail(state, endpoint, "down"));
            Open(view);
            Assert.Null(Find("UIRoot/" + name + "(Clone)"));
        }
    }
}
