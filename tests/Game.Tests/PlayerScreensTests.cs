using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class PlayerScreensTests
    {
        const string SET = "UIRoot/Menu_SetInterface(Clone)";

        /// <summary>The settings, opened over the main interface as from its menu.</summary>
        static GameObject OpenSettings()
        {
            Open("MainInterface/MainInterface");
            // The settings open over the main interface, as they do from its menu.
            return Open("MainInterface/Menu_SetInterface");
        }

        static string TextureName(UITexture tex)
        {
            // A portrait texture is named by its resource path, so it can be compared with
            // GetCardHeadPath.
            return tex.mainTexture.name;
        }

        [Fact]
        public void HeaderShowsTheProfileItsNoticesAndTheirChanges()
        {
            LoggedIn(state =>
            {
                JsonData info = state["user.php?do=GetUserinfo"]["Data"];
                info["Level"] = 11;
                info["VipLevel"] = 3;
                info["NewEmail"] = 2;
                info["LegionerApplyNum"] = 1;
                info["Boss"] = 1;
                // 3725 s is 1 h 2 min 5 s, shown as 01:02:05 and counting down.
                info["TimeWelfare"] = 3725;
                info["TaskDailyReward"] = 1;
            });
            UserInfoNotice header = Open("MainInterface/MainInterface").GetComponent<UserInfoNotice>();

            Assert.Equal("11", header.m_pobjLvLabel.text);
            Assert.Equal("Ayla", header.m_pobjNameLabel.text);
            Assert.Equal("300", header.m_pobjGemLabel.text);
            Assert.Equal("12500", header.m_pobjCoinLabel.text);
            Assert.Equal(Common.GetCardHeadPath("101", "1"), TextureName(header.m_objHeaderPic));
            Assert.True(header.m_Vip.gameObject.activeSelf);
            Assert.Equal("vip_Special_V3", header.m_Sprite_Vip.spriteName);
            Assert.NotNull(header.m_pobjMenuButton.transform.Find("LabelSigh(Clone)"));
            Assert.NotNull(header.m_pobjSocietyButton.transform.Find("LabelNew(Clone)"));
            Assert.True(header.m_BossNoticeButton.activeSelf);
            Assert.False(header.m_CountryNoticeButton.activeSelf);
            Assert.True(header.m_ThieveNoticeButton.activeSelf);
            Assert.True(header.m_objAwardPrefab.activeSelf);
            Assert.True(header.m_activenessButtonEff.activeSelf);
            Assert.True(header.m_FreeGoodsInfo.gameObject.activeSelf);
            Assert.Equal("round_qianghuasuo", header.m_buttonStrengthsp.spriteName);
            Assert.Equal("round_jingjichang", header.m_buttonArenasp.spriteName);
            Assert.NotEqual("round_shenmiao", header.m_buttonMusesp.spriteName);

            Engine.Run(1);
            string before = header.m_pobjRegtimeLabel.text;
            Engine.Run(1);
            // Load time can take a few seconds off, so 01:02:00 to 01:02:04 is accepted.
            Assert.Matches("^01:02:0[0-4]$", before);
            Assert.Equal(TimeSpan.FromSeconds(1), TimeSpan.Parse(before) - TimeSpan.Parse(header.m_pobjRegtimeLabel.text));

            // Changed values reach the header on the next frame, without a request.
            UserData.Instance.Info.Cash = 50;
            UserData.Instance.Info.Avatar = "104";
            Engine.Step(0.02f);
            Assert.Equal("50", header.m_pobjGemLabel.text);
            Assert.Equal(Common.GetCardHeadPath("104", "1"), TextureName(header.m_objHeaderPic));
        }

        [Fact]
        public void MainInterfaceButtonsOpenTheirScreensAndTheBackButtonsReturn()
        {
            LoggedIn(state =>
            {
                JsonData info = state["user.php?do=GetUserinfo"]["Data"];
                info["Boss"] = 1;
                info["showAcionView"] = 1;
            });
            Open("MainInterface/MainInterface");
            const string MAIN = "UIRoot/MainInterface(Clone)/";
            Tap(MAIN + "m_pobjMenuButton");
            // The menu holds 11 entries, and a second tap closes it.
            Assert.Equal(11, Find(MAIN + "m_objMenu").transform.childCount);
            Tap(MAIN + "m_pobjMenuButton");
            Assert.Null(Find(MAIN + "m_objMenu"));
            // The buttons tapped, the screen opened, its back (after the page that holds it) and a
            // part of it that shows the screen's data.
            string[,] buttons =
            {
                { "m_pobActivityButton", "ActivityInterfaceEx", "OnClickClose", "m_objUIGrid/0000" },
                { "m_pobRegisteredButton", "SevenInterface", "OnClickClose", "m_objGrid/0" },
                { "m_Btn_ActionRank", "ActionRankView", "OnClickBack", "m_objGrid/000" },
                { "m_BossNoticeButton", "BossWar", "OnReturn", "m_labelHP" },
                { "m_buttonStrength", "StrengthenMainInterface", "OnBackButton", "m_Buttion_CardTreating" },
                { "m_pobjMenuButton,m_objMenu/Menu_SetInterface", "Menu_SetInterface", "OnRetrun", "m_uiTexHeader" },
                { "m_pobjMenuButton,m_objMenu/Menu_Mail", "Menu_Mail", "OnClickBack", "m_objMailRecordList/m_objDraagablePanel/m_objListGrids/0002" },
                { "m_pobjMenuButton,m_objMenu/Menu_Cards", "Menu_Cards", "OnBackButton", "ListPostion/m_objGrids/1_1_0000000101" },
                { "m_pobjMenuButton,m_objMenu/Menu_Runes", "Menu_Runes", "OnBackButton", "ListPostion/m_objGrids/1_1_0000000001" },
                { "m_pobjMenuButton,m_objMenu/Menu_FightRecord", "Menu_FightRecord", "OnClickBack", "m_objDraagablePanel/m_objGrids/000000" },
                { "m_pobjMenuButton,m_objMenu/Menu_HelpInterface", "Menu_HelpInterface", "OnClickBack", "m_objHelpRecordList/list/m_objListGrids/0004" },
                { "m_pobjMenuButton,m_objMenu/UpdateRecordInterface", "UpdateRecordInterface", "OnClickBack", "m_objUpdateList/m_objListGrids/001" },
                { "m_pobjMenuButton,m_objMenu/AchieveIterface", "AchieveIterface", "OnClickBack", "lisach/AchieveList(Clone)/grid" },
                { "m_pobjMenuButton,m_objMenu/MenuGiftCard", "MenuGiftCard", "OnClickBack", "Input1" },
                { "m_pobjMenuButton,m_objMenu/GiftCodeMainView", "GiftCodeMainView", "OnBack", "m_Input_Label4" },
                { "m_pobjMenuButton,m_objMenu/AccountManager", "AccountManager", "OnReturn", "bindingEmail" },
                { "m_pobjSocietyButton,m_objSociety/friendList", "friendList", "OnClickBack", "list/m_objGrids/001" },
                { "m_pobjSocietyButton,m_objSociety/LegionTabControl", "LegionTabControl", "MyLegionInterface(Clone)/OnClickBack", "MyLegionInterface(Clone)/m_objLegionName" },
                { "m_buttonMap", "MapUI", "OnClickBack", "m_pobjMapContent/MapInstance_1" },
            };
            for (int i = 0; i < buttons.GetLength(0); i++)
            {
                // A comma-separated entry taps the menu first and then the item inside it.
                foreach (string button in buttons[i, 0].Split(','))
                {
                    Tap(MAIN + button);
                }
                string screen = "UIRoot/" + buttons[i, 1] + "(Clone)";
                Assert.NotNull(Find(screen + "/" + buttons[i, 3]));
                // Opening a screen closes the menu or the society list.
                Assert.Null(Find(MAIN + "m_objMenu") ?? Find(MAIN + "m_objSociety"));
                // A back entry with a slash is sent to that child page. For example,
                // "MyLegionInterface(Clone)/OnClickBack" sends OnClickBack to screen +
                // "/MyLegionInterface(Clone)".
                int page = buttons[i, 2].LastIndexOf('/');
                Tap(page < 0 ? screen : screen + "/" + buttons[i, 2].Substring(0, page), buttons[i, 2].Substring(page + 1));
                Assert.Null(Find(screen));
                Assert.NotNull(Find("UIRoot/MainInterface(Clone)"));
            }
        }

        [Fact]
        public void HeaderWelfareThievesAndMailFollowTheirValues()
        {
            LoggedIn(state =>
            {
                state["user.php?do=GetUserinfo"]["Data"]["TimeWelfare"] = 2;
                state["user.php?do=GetUserinfo"]["Data"]["NewEmail"] = 1;
                // A FleeTime of -1 hides the thief notice.
                state["user.php?do=GetThieves"]["Data"]["Thieves"][0]["FleeTime"] = -1;
            });
            UserInfoNotice header = Open("MainInterface/MainInterface").GetComponent<UserInfoNotice>();
            Assert.False(header.m_ThieveNoticeButton.activeSelf);
            Assert.False(header.m_sevenForTexture.activeSelf);

            Engine.Run(3);
            // After 3 s the 2 s countdown has run out: the label is empty and the effect is on.
            Assert.Equal("", header.m_pobjRegtimeLabel.text);
            Assert.True(header.m_sevenForEffect.activeSelf);
            Assert.True(header.m_sevenForTexture.activeSelf);

            // A TimeWelfare of -1 hides the registered button, and no new mail removes the menu's
            // mark.
            UserData.Instance.Info.TimeWelfare = -1;
            UserData.Instance.Info.NewEmail = 0;
            // Two frames are stepped so the header has caught up.
            Engine.Step(0.02f);
            Engine.Step(0.02f);
            Assert.False(header.m_pobRegisteredButton.gameObject.activeSelf);
            Assert.Null(header.m_pobjMenuButton.transform.Find("LabelSigh(Clone)"));
        }

        [Fact]
        public void SettingsSwitchesAreKeptAndClearReloadsTheUserInfo()
        {
            StringWriter log = LoggedIn();
            UserInfoNotice header = Open("MainInterface/MainInterface").GetComponent<UserInfoNotice>();
            GameObject set = Open("MainInterface/Menu_SetInterface");
            Assert.Equal("kaihong", Sprite(SET + "/m_pobjBGMOn"));
            Assert.Equal("kaihui", Sprite(SET + "/m_pobjAutoBattleOn"));

            // The switches take effect at once on the audio volumes and the auto-battle setting.
            set.SendMessage("OnBGMOff");
            set.SendMessage("OnSFXOff");
            set.SendMessage("OnAutoBattleOn");
            Assert.Equal(0f, AudioSystem.BGMVolume);
            Assert.Equal(0f, AudioSystem.SFXVolume);
            Assert.True(UserSettings.AutoBattle);
            set.SendMessage("OnRetrun");
            Engine.Settle();
            // The reopened screen reads the kept settings back, so the on/off sprites have
            // swapped.
            Open("MainInterface/Menu_SetInterface");
            Assert.Equal("kaihui", Sprite(SET + "/m_pobjBGMOn"));
            Assert.Equal("guanhong", Sprite(SET + "/m_pobjSFXOff"));
            Assert.Equal("kaihong", Sprite(SET + "/m_pobjAutoBattleOn"));

            // Clear reloads the unchanged avatar in the header and, 2 s later, in the settings.
            header.m_objHeaderPic.mainTexture = null;
            set = Find(SET);
            // Both textures are cleared so that only a reload can restore them.
            set.GetComponent<Menu_SetInterface>().m_uiTexHeader.mainTexture = null;
            int before = Count(log, "user.php?do=GetUserinfo");
            set.SendMessage("OnClear");
            Engine.Settle();
            // Clear asks for the user info once more.
            Assert.Equal(before + 1, Count(log, "user.php?do=GetUserinfo"));
            Assert.Equal(Common.GetCardHeadPath("101", "1"), TextureName(header.m_objHeaderPic));
            // The settings header is refilled 2 s after the header.
            Engine.Run(2);
            Assert.Equal(Common.GetCardHeadPath("101", "1"), TextureName(set.GetComponent<Menu_SetInterface>().m_uiTexHeader));
        }

        [Fact]
        public void AvatarPickerListsPortraitsSelectsOwnedOnesAndSendsTheChoiceOnLeaving()
        {
            StringWriter log = LoggedIn();
            GameObject set = OpenSettings();
            set.SendMessage("OnClickChangeHeader");
            // The clear button is hidden while the picker is open.
            Assert.False(Find(SET + "/rightBtns").transform.Find("clear").gameObject.activeSelf);
            Engine.Settle();
            Transform grid = Find(SET + "/HeadersInterface(Clone)/ListPostion/m_objGrids").transform;
            Assert.Equal(1 + 19, grid.childCount);
            HeaderPrefab owned = grid.Find("1_5_0000000104").GetComponent<HeaderPrefab>();
            HeaderPrefab locked = grid.Find("1_2_0000000102").GetComponent<HeaderPrefab>();
            // Owned portraits have no lock cover.
            Assert.False(owned.m_uitexCardTexSprite.gameObject.activeSelf);
            Assert.True(locked.m_uitexCardTexSprite.gameObject.activeSelf);

            // Tapping a locked portrait leaves the avatar unchanged.
            locked.SendMessage("OnClickHeader");
            Assert.Equal("101", UserData.Instance.Info.Avatar);
            owned.SendMessage("OnClickHeader");
            Assert.Equal("104", UserData.Instance.Info.Avatar);
            // The picker's large view uses the path without the "1" argument.
            Assert.Equal(Common.GetCardHeadPath("104"), TextureName(Find(SET + "/HeadersInterface(Clone)/headview").GetComponent<UITexture>()));
            Assert.Equal(Common.GetCardHeadPath("104", "1"), TextureName(set.GetComponent<Menu_SetInterface>().m_uiTexHeader));

            // The first return closes only the picker. The avatar is sent only when the settings
            // are left.
            set.SendMessage("OnRetrun");
            Engine.Settle();
            Assert.Null(Find(SET + "/HeadersInterface(Clone)"));
            Assert.NotNull(Find(SET + "/rightBtns/clear"));
            Assert.Equal(0, Count(log, "EditAvatar"));
            set.SendMessage("OnRetrun");
            Engine.Settle();
            Assert.Contains("user.php?do=EditAvatar", log.ToString());
            Assert.Contains("Avatar=104", log.ToString());
            Assert.Null(Find(SET));
        }

        [Fact]
        public void AvatarPickerThatCannotLoadTheOwnedPortraitsCloses()
        {
            LoggedIn(state => Fail(state, "card.php?do=GetAvatarCardids", "busy"));
            GameObject set = OpenSettings();
            set.SendMessage("OnClickChangeHeader");
            Engine.Settle();
            // When the owned portraits fail to load, the picker closes, the clear button comes
            // back and no loading screen is left.
            Assert.Null(Find(SET + "/HeadersInterface(Clone)"));
            Assert.NotNull(Find(SET + "/rightBtns/clear"));
            Assert.Null(Find("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void NicknameChangeRefusesBadNamesAndSendsAGoodOneConfirmed()
        {
            StringWriter log = LoggedIn();
            GameObject set = OpenSettings();
            set.SendMessage("OnClickChangeName");
            NameChangePrefab panel = Find(SET + "/NameChangePrefab(Clone)").GetComponent<NameChangePrefab>();
            Assert.Equal("Ayla", panel.oldName.text);
            // New names are limited to 12 characters.
            Assert.Equal(12, panel.newNameInput.maxChars);

            // Each pair is a refused name and the message id expected for it. An empty name gets
            // its own message.
            foreach (string[] refused in new[] { new[] { "", "newNameInfo" }, new[] { "Bad#Name", "敏感字" }, new[] { "AdMin", "敏感字" }, new[] { "a\\b", "敏感字" } })
            {
                panel.newNameInput.text = refused[0];
                panel.SendMessage("OnClickConfirm");
                GameObject box = Find("UIRoot/Alpha_MsgBox(Clone)");
                Assert.Equal(refused[1], box.GetComponent<Alpha_MsgBox>().info.GetComponent<StringIDLabel>().stringID);
                // The box is removed and a frame stepped, so the next check finds the new box.
                UISystem.Instance.DestroyMessageBox(box);
                Engine.Step(0.02f);
            }
            // A refused name never reaches the confirmation.
            Assert.Null(Find("UIRoot/Agree_Cancel_MsgBox(Clone)"));

            panel.newNameInput.text = "Cora";
            panel.SendMessage("OnClickConfirm");
            GameObject confirm = Find("UIRoot/Agree_Cancel_MsgBox(Clone)");
            Assert.Equal("settingsInfo", confirm.GetComponent<Agree_Cancel_MsgBox>().m_pobjLabel.stringID);
            int before = Count(log, "user.php?do=GetUserinfo");
            confirm.SendMessage("OnSureButton");
            Engine.Settle();
            Assert.Contains("user.php?do=ChangeNick", log.ToString());
            Assert.Contains("NickName=Cora", log.ToString());
            // A change the server accepts reloads the user info once.
            Assert.Equal(before + 1, Count(log, "user.php?do=GetUserinfo"));
            Assert.Null(Find(SET + "/NameChangePrefab(Clone)"));
            Assert.NotNull(Find(SET));
            // The chat reconnects off the main thread, so the log is polled for up to 5 s.
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (!log.ToString().Contains("ChatCenter: connected") && DateTime.UtcNow < end)
            {
                System.Threading.Thread.Sleep(20);
            }
            Assert.Contains("ChatCenter: connected", log.ToString());
        }

        [Fact]
        public void RefusedNicknameChangeKeepsThePanelAndTheUserInfo()
        {
            StringWriter log = LoggedIn(state => Fail(state, "user.php?do=ChangeNick", "taken", "2"));
            GameObject set = OpenSettings();
            set.SendMessage("OnClickChangeName");
            NameChangePrefab panel = Find(SET + "/NameChangePrefab(Clone)").GetComponent<NameChangePrefab>();
            panel.newNameInput.text = "Cora";
            panel.SendMessage("OnClickConfirm");
            int before = Count(log, "user.php?do=GetUserinfo");
            Agree();
            Assert.Contains("NickName=Cora", log.ToString());
            // The refusal shows the http_io text, not the server's message.
            Assert.Equal(Say("http_io"), TakeInfoBox());
            // A refused change reloads nothing and leaves the panel open.
            Assert.Equal(before, Count(log, "user.php?do=GetUserinfo"));
            Assert.NotNull(Find(SET + "/NameChangePrefab(Clone)"));
        }

        [Fact]
        public void DeckScreenSummaryShowsThePlayerTheServerAndTheDefaultDeck()
        {
            LoggedIn();
            Open("MainInterface/MainInterface");
            UICardUserInfo summary = Open("CardGroup/NewOneCardGroup").GetComponent<UICardGroup>().m_UICardUserInfo;

            Assert.Equal("Ayla", summary.m_uilabHeroName.text);
            Assert.Equal("45", summary.m_uilabLevel.text);
            Assert.Equal("130", summary.m_uilabExpNum.text);
            // The fill is compared to 4 decimal places.
            Assert.Equal(20f / 150f, summary.m_uisprExpRed.fillAmount, 4);
            Assert.Equal("1200", summary.m_uilabHP.text);
            Assert.Equal("S1 Dawn", summary.m_uilabServerName.text);
            Assert.Equal(Common.GetCardHeadPath("101", "1"), TextureName(summary.m_uitexHeadImg));
            UserCardGroup decks = UserData.Instance.CardGroup;
            Assert.Equal(decks.GetAttack("1").ToString(), summary.m_uilabAck.text);
            Assert.Equal(decks.GetEnergy("1").ToString(), summary.m_uilabEnergy.text);
            // A non-zero attack keeps the comparison above from passing on an empty deck.
            Assert.NotEqual("0", summary.m_uilabAck.text);
            Assert.EndsWith("/25", summary.m_uilabCost.text);
        }
    }
}
