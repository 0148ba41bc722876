// The strengthen room: its hub, card and rune strengthening, selling and evolving.
using System;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class StrengthenTests
    {
        /// <summary>
        /// Paths of the clones that each screen leaves under UIRoot. Find resolves them, and Tap
        /// and Text address them.
        /// </summary>
        const string HUB = "UIRoot/StrengthenMainInterface(Clone)";
        const string MSG = "UIRoot/CardRuneMsg(Clone)";
        const string PICK = "UIRoot/SelectInterface(Clone)";
        const string RESULT = "UIRoot/StrengthenResult(Clone)";
        const string SELL = "UIRoot/SellInterface(Clone)";
        const string EVOLVE = "UIRoot/EvolveMainView(Clone)";
        const string EPICK = "UIRoot/EvolveSelectInterface(Clone)";
        const string ERESULT = "UIRoot/EvolveResultView(Clone)";

        /// <summary>The ids of the card (or rune) tiles under a list.</summary>
        static string[] Tiles(string list, bool sorted = true)
        {
            // A tile carries either a UICardElement or a UIRuneElement. A tile with neither makes
            // the ID read throw.
            Transform t = Find(list).transform;
            string[] ids = new string[t.childCount];
            for (int i = 0; i < ids.Length; i++)
            {
                UICardElement card = t.GetChild(i).GetComponent<UICardElement>();
                ids[i] = card != null ? card.ID : t.GetChild(i).GetComponent<UIRuneElement>().ID;
            }
            if (sorted)
            {
                // Ids are sorted by their number, so "21" comes after "9". An ordinal string sort
                // would put it before "3". Pass sorted: false to see the grid's own order, as the
                // sort-option checks need.
                Array.Sort(ids, (a, b) => UserCards.IdNumber(a).CompareTo(UserCards.IdNumber(b)));
            }
            return ids;
        }

        /// <summary>Taps the tiles of those ids in a list.</summary>
        static void TapTiles(string list, params string[] ids)
        {
            // Ids are tapped in the order given, since order decides which selections a picker
            // accepts. The list is looked up again for each id, so it is still found if a tap
            // rebuilds it.
            foreach (string id in ids)
            {
                foreach (Transform tile in Find(list).transform)
                {
                    UICardElement card = tile.GetComponent<UICardElement>();
                    if ((card != null ? card.ID : tile.GetComponent<UIRuneElement>().ID) == id)
                    {
                        // Only the first matching tile is tapped. An id that is not listed is
                        // skipped without failing.
                        tile.gameObject.SendMessage("OnClick");
                        Engine.Settle();
                        break;
                    }
                }
            }
        }

        /// <summary>Opens the picker from a screen, taps those tiles and hands the choice back.</summary>
        static void Pick(string screen, string message, params string[] ids)
        {
            Tap(screen, message);
            // The card picker has m_parentGrid and the rune picker has m_RuneGrid. Whichever
            // exists is used.
            TapTiles(PICK + (Find(PICK + "/m_parentGrid") != null ? "/m_parentGrid" : "/m_RuneGrid"), ids);
            Tap(PICK, "OnClickBackButton");
        }

        static void OpenHub()
        {
            Open("StrengthenRoom/StrengthenMainInterface");
        }

        /// <summary>The form fields of the last request to that endpoint, as the server printed them.</summary>
        static string Sent(StringWriter log, string endpoint)
        {
            // The last matching line wins, so after repeated calls this returns the latest
            // request.
            string line = null;
            foreach (string l in log.ToString().Split('\n'))
            {
                // The trailing space keeps one endpoint from matching another that only starts
                // with its name.
                if (l.StartsWith("[GameServer] " + endpoint + " "))
                {
                    line = l.Trim();
                }
            }
            // The auth fields are removed so only the form fields are compared. For example, "...
            // AuthType=x AuthSerial=y UserCardId1=2" becomes "UserCardId1=2". The result is null
            // if the endpoint was never called, which the tests use to prove nothing was sent.
            return line == null ? null : Regex.Replace(line.Substring(("[GameServer] " + endpoint + " ").Length), "^AuthType=\\S* AuthSerial=\\S* ?", "");
        }

        [Fact]
        public void RoomOpensItsScreensAndEvolveOnlyWhenAllowed()
        {
            // Level 5 is too low for evolving. Every other screen still opens.
            LoggedIn(state => state["user.php?do=GetUserinfo"]["Data"]["Level"] = 5);
            OpenHub();
            Tap(HUB, "OnClickCardStrengthen");
            Assert.Equal("Select a Card to Enhance", Text(MSG + "/m_strIDLabelTarget"));
            Tap(MSG, "OnClickBackButton");
            Tap(HUB, "OnClickRuneStrengthen");
            Assert.Equal("Select a Rune to Enhance", Text(MSG + "/m_strIDLabelTarget"));
            Tap(MSG, "OnClickBackButton");
            Tap(HUB, "OnClickSell");
            // This is the sample player's coin total, which the sell tests start from.
            Assert.Equal("12500", Text(SELL + "/m_uilabCoin"));
            Tap(SELL, "OnClickBackButton");
            Tap(HUB, "OnClickCardTreating");
            Assert.True(UISystem.Instance.InLayer("CardTreating/CardTreatingView"));
            UISystem.Instance.Backward("StrengthenRoom/StrengthenMainInterface");
            Tap(HUB, "OnClickEvolve");
            // The refusal must not leave the evolve layer open.
            Assert.Equal(Say("openEvolveByLevel"), TakeInfoBox(false));
            Assert.False(UISystem.Instance.InLayer("Evolve/EvolveMainView"));

            // The level stays the sample's 45 here, so this refusal comes from the switch alone
            // and gives a different message.
            LoggedIn(state => state["user.php?do=GetUserinfo"]["Data"]["ShowEvolve"] = 0);
            OpenHub();
            Tap(HUB, "OnClickEvolve");
            Assert.Equal(Say("functionNoOPen"), TakeInfoBox(false));

            LoggedIn(); // the sample player is level 45
            OpenHub();
            Tap(HUB, "OnClickEvolve");
            Assert.True(UISystem.Instance.InLayer("Evolve/EvolveMainView"));
        }

        [Fact]
        public void StrengthenACardThenARune()
        {
            StringWriter log = LoggedIn();
            OpenHub();
            Tap(HUB, "OnClickCardStrengthen");
            // With no target, both strengthening and picking materials are refused with the same
            // message.
            Tap(MSG, "OnStrengthen");
            Assert.Equal(Say("StrengthenNoTarget"), TakeInfoBox(false));
            Tap(MSG, "OnSelectMaterial");
            Assert.Equal(Say("StrengthenNoTarget"), TakeInfoBox(false));

            Pick(MSG, "OnSelectTarget", "2");
            Assert.Equal("2", Find(MSG + "/m_Point_Target").GetComponentInChildren<UICardElement>().ID);
            Tap(MSG, "OnStrengthen");
            Assert.Equal(Say("StrengthenNoMaterial"), TakeInfoBox(false));
            Pick(MSG, "OnSelectMaterial", "5", "7", "8");
            // Tapping a placed material removes it, leaving 5 and 7.
            Tap(MSG + "/m_MaterialGrid/Material_8");
            Assert.Equal(new[] { "Ember Imp", "Kingdom Footman" }, new[] { Text(MSG + "/m_MaterialGrid/Material_5/m_labelName"), Text(MSG + "/m_MaterialGrid/Material_7/m_labelName") });

            Tap(MSG, "OnStrengthen");
            // Several material ids are joined with '_'.
            Assert.Equal("UserCardId1=2 UserCardId2=5_7", Sent(log, "streng.php?do=Card"));
            CardInfo archer = Singleton<CardDataBase>.Instance.GetCardForID("201");
            // The shown amount is the gain: 230 − 75 = 155.
            Assert.Equal((230 - 75) + "EXP", Text(RESULT + "/m_labelExp"));
            Assert.Equal("LV3", Text(RESULT + "/m_labelLevel1"));
            Assert.Equal("LV6", Text(RESULT + "/m_labelLevel2"));
            Assert.Equal(archer.AttackArray[3] + "", Text(RESULT + "/m_labelAttack1"));
            Assert.Equal(archer.AttackArray[6] + "", Text(RESULT + "/m_labelAttack2"));
            Assert.Equal(archer.HpArray[6] + "", Text(RESULT + "/m_labelHp2"));
            Assert.Equal("Swift", Text(RESULT + "/m_labelSkill"));
            // This is the progress inside level 6: the experience above the level-6 threshold over
            // the width from level 6 to 7.
            Assert.Equal((230 - archer.ExpArray[6]) + "/" + (archer.ExpArray[7] - archer.ExpArray[6]), Text(RESULT + "/m_labeExpNum"));
            Assert.NotNull(Find(RESULT + "/m_StrengthBtn"));
            // The strengthened card must be updated both in Cards and in CardGroup.
            Assert.Equal(6, UserData.Instance.Cards.GetUserCardInfo("2").Level);
            Assert.Equal(230, UserData.Instance.CardGroup.GetUserCardInfo("2").Exp);

            Tap(RESULT, "OnGUIClickDefDetails");
            GameObject tip = Find("UIRoot/TiptopCardDetails(Clone)");
            Assert.Equal("Forest Archer", tip.transform.Find("m_TipCardMsg/m_labelName").GetComponent<UILabel>().text);
            UISystem.Instance.DestroyMessageBox(tip);
            // Strengthening again keeps the target at its new level and empties the materials.
            Tap(RESULT, "onStrenng");
            Assert.Equal(MSG, "UIRoot/" + UISystem.Instance.Top.name);
            Assert.Equal(0, Find(MSG + "/m_MaterialGrid").transform.childCount);
            Assert.Equal("6", Find(MSG + "/m_Point_Target").GetComponentInChildren<UICardElement>().m_labelLevel.text);

            Tap(MSG, "OnClickBackButton");
            Tap(HUB, "OnClickRuneStrengthen");
            Pick(MSG, "OnSelectTarget", "1");
            Pick(MSG, "OnSelectMaterial", "2");
            Tap(MSG, "OnStrengthen");
            Assert.Equal("UserRuneId1=1 UserRuneId2=2", Sent(log, "streng.php?do=Rune"));
            Assert.Equal("150EXP", Text(RESULT + "/m_labelExp"));
            Assert.Equal("LV2", Text(RESULT + "/m_labelLevel1"));
            Assert.Equal("LV3", Text(RESULT + "/m_labelLevel2"));
            SkillDataBase skills = Singleton<SkillDataBase>.Instance;
            Assert.Equal(skills.GetSkillData("2013").Name, Text(RESULT + "/m_labelSkill1"));
            Assert.Equal(skills.GetSkillData("2014").Name, Text(RESULT + "/m_labelSkill2"));
            Assert.Equal(3, UserData.Instance.Runes.GetUserRuneInfo("1").Level);
        }

        [Fact]
        public void PickersListWhatMayBeUsed()
        {
            LoggedIn();
            OpenHub();
            Tap(HUB, "OnClickCardStrengthen");
            Tap(MSG, "OnSelectTarget");
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "21", "22" }, Tiles(PICK + "/m_parentGrid"));
            // The target picker takes one card, so tapping 6 after 5 replaces it.
            TapTiles(PICK + "/m_parentGrid", "5", "6");
            Assert.Equal("Selected: 1", Text(PICK + "/m_SelectNum"));
            Tap(PICK, "OnClickBackButton");
            // Materials: not the target (6), not a deck's (1, 2, 3), not locked (4).
            Tap(MSG, "OnSelectMaterial");
            Assert.Equal(new[] { "5", "7", "8", "9", "21", "22" }, Tiles(PICK + "/m_parentGrid"));
            Tap(PICK, "OnClickBackButton");
            Tap(MSG, "OnClickBackButton");

            // The sell screen lists the locked card: it refuses it itself.
            Tap(HUB, "OnClickSell");
            Tap(SELL, "OnSelectCard");
            // The sell picker lists the locked card 4 but still leaves out the deck cards 1, 2 and
            // 3.
            Assert.Equal(new[] { "4", "5", "6", "7", "8", "9", "21", "22" }, Tiles(PICK + "/m_parentGrid"));
            Tap(PICK, "OnClickBackButton");
            Tap(SELL, "OnSelectRune");
            Assert.Equal(new[] { "2", "3", "21" }, Tiles(PICK + "/m_RuneGrid"));
        }

        [Fact]
        public void SellCardsAndRunes()
        {
            StringWriter log = LoggedIn();
            OpenHub();
            Tap(HUB, "OnClickSell");
            Pick(SELL, "OnSelectCard", "5", "7");
            Pick(SELL, "OnSelectRune", "2");
            // The price adds card 5 (200), card 7 (100) and rune 2 (300).
            Assert.Equal((200 + 100 + 300).ToString(), Text(SELL + "/m_uilabPrice"));

            // The first tile is card 5. Removing it drops the price by 200, to 400.
            Find(SELL + "/m_MaterialCardPanel/m_MaterialCardGrid").transform.GetChild(0).gameObject.SendMessage("OnClick");
            Engine.Settle();
            Assert.Equal("400", Text(SELL + "/m_uilabPrice"));
            Assert.Equal(1, Find(SELL + "/m_MaterialCardPanel/m_MaterialCardGrid").transform.childCount);

            Tap(SELL, "OnSell");
            Assert.Equal("Cards=7 Runes=2", Sent(log, "card.php?do=SaleCardRunes"));
            // 12500 + 400 = 12900.
            Assert.Equal(12900, UserData.Instance.Info.Coins);
            Assert.Equal("12900", Text(SELL + "/m_uilabCoin"));
            Assert.Equal("0", Text(SELL + "/m_uilabPrice"));
            Assert.Equal(0, Find(SELL + "/m_MaterialCardPanel/m_MaterialCardGrid").transform.childCount);
            Assert.Equal(0, Find(SELL + "/m_MaterialRunePanel/m_MaterialRuneGrid").transform.childCount);
        }

        [Fact]
        public void SellRefusesLockedCardsAndAsksBeforeEvolvedOrEliteOnes()
        {
            StringWriter log = LoggedIn(state =>
            {
                // Card 8 becomes level 6, and rune 3 becomes a four-star rune; the comment further
                // down relies on both.
                state["card.php?do=GetUserCards"]["Data"]["Cards"][7]["Level"] = 6;
                state["rune.php?do=GetUserRunes"]["Data"]["Runes"][2]["RuneId"] = "4";
            });
            OpenHub();
            Tap(HUB, "OnClickSell");
            string sell = "card.php?do=SaleCardRunes";

            // One locked card in the selection stops the whole sale, and no request is sent.
            Pick(SELL, "OnSelectCard", "4", "9");
            Tap(SELL, "OnSell");
            Assert.Equal(Say("LockInfo"), TakeInfoBox(false));
            Assert.Null(Sent(log, sell));

            // An evolved card (9; the tap takes 4 out): the typed number, wrong then right.
            Pick(SELL, "OnSelectCard", "4");
            Tap(SELL, "OnSell");
            // A wrong typed number is refused before anything is sent.
            Find("UIRoot/Input_Agree_Cancel_MsgBox(Clone)/m_pobjLabelInput").GetComponent<UIInput>().text = "1";
            Tap("UIRoot/Input_Agree_Cancel_MsgBox(Clone)", "OnSureButton");
            Assert.Equal(Say("InputError"), TakeInfoBox(false));
            Assert.Null(Sent(log, sell));
            Tap(SELL, "OnSell");
            string asked = Text("UIRoot/Input_Agree_Cancel_MsgBox(Clone)/info");
            // The number asked for is the last four characters of the prompt.
            Find("UIRoot/Input_Agree_Cancel_MsgBox(Clone)/m_pobjLabelInput").GetComponent<UIInput>().text = asked.Substring(asked.Length - 4);
            Tap("UIRoot/Input_Agree_Cancel_MsgBox(Clone)", "OnSureButton");
            // A sale with no runes still sends an empty Runes field.
            Assert.Equal("Cards=9 Runes=", Sent(log, sell));

            // Four stars or more (card 6, rune 3), or level 6 or more (card 8): a plain confirmation.
            string[][] elite = { new[] { "OnSelectCard", "6" }, new[] { "OnSelectCard", "8" }, new[] { "OnSelectRune", "3" } };
            foreach (string[] item in elite)
            {
                // Cancel must send nothing and agree exactly one request. Each sale empties the
                // selection, so the next item is sold alone.
                int sold = Count(log, sell);
                Pick(SELL, item[0], item[1]);
                Tap(SELL, "OnSell");
                Assert.Equal(Say("四星符文卡牌出售提示"), Text("UIRoot/Agree_Cancel_MsgBox(Clone)/info"));
                Tap("UIRoot/Agree_Cancel_MsgBox(Clone)", "OnCancelButton");
                Assert.Equal(sold, Count(log, sell));
                Tap(SELL, "OnSell");
                Agree();
                Assert.Equal(sold + 1, Count(log, sell));
            }
        }

        /// <summary>The evolve screen, opened from the hub at the sample player's level 45 with the
        /// decks loaded (as the main interface would have them).</summary>
        static StringWriter OpenEvolve(Action<JsonData> edit = null)
        {
            StringWriter log = LoggedIn(edit);
            // Deck membership comes from the card groups, which the evolve pickers filter on.
            UserData.Instance.RequestUserCardGroup();
            Engine.Settle();
            OpenHub();
            Tap(HUB, "OnClickEvolve");
            return log;
        }

        static void EvolvePick(string message, params string[] ids)
        {
            Tap(EVOLVE, message);
            TapTiles(EPICK + "/m_parentGrid", ids);
            Tap(EPICK, "OnGUIClickOk");
        }

        /// <summary>Picks the entry of that value in the drop-down list the tap opens.</summary>
        static void Choose(string message, int value)
        {
            // The value is the entry index in the drop-down, and 0 clears that filter.
            Tap(EPICK, message);
            Tap("UIRoot/SelectGroup(Clone)", "OnSelectGroupClickElement", value);
        }

        [Fact]
        public void EvolveTargetPickerFiltersSortsAndShowsOnlyDeckCardsOnDemand()
        {
            // Card 3 (in a deck) becomes a Thunder Chieftain of level 10: savage, five stars, more attack.
            OpenEvolve(state =>
            {
                // Cards[2] is card 3.
                JsonData card = state["card.php?do=GetUserCards"]["Data"]["Cards"][2];
                card["CardId"] = "304";
                card["Level"] = 10;
            });
            Tap(EVOLVE, "OnSelectedCard");
            string grid = EPICK + "/m_parentGrid";
            Assert.Equal(new[] { "3", "4" }, Tiles(grid));
            Tap(EPICK, "OnGUIClickRaceProperty");
            // The list is dragged first so the third entry (#2) can be tapped through the host
            // commands.
            GameHost.Execute("drag UIRoot/SelectGroup(Clone)/m_Draggablepanel 0 40", Console.Out);
            GameHost.Execute("tap UIRoot/SelectGroup(Clone)/m_Draggablepanel/m_ParentGrid/SelectGroupElement(Clone)#2/txt", Console.Out);
            // The race filter leaves only card 4, since card 3 is now savage.
            Assert.Equal(new[] { "4" }, Tiles(grid));
            Assert.Equal(Say("kindom"), Text(EPICK + "/m_Button_Element/txt"));
            Choose("OnGUIClickRaceProperty", 0);
            Choose("OnGUIClickStar", 4);
            // Both cards have five stars, so a four-star filter lists nothing.
            Assert.Empty(Tiles(grid));
            Choose("OnGUIClickStar", 5);
            Choose("OnGUIClickSoft", (int)Common.UICardSortType.OrderByAttackDown);
            // Unsorted, this shows the grid's order: card 3 first because it has more attack.
            Assert.Equal(new[] { "3", "4" }, Tiles(grid, false));
            Choose("OnGUIClickSoft", (int)Common.UICardSortType.OrderByAttackUp);
            Assert.Equal(new[] { "4", "3" }, Tiles(grid, false));
            // The check box limits the list to deck cards.
            Tap(EPICK + "/m_objCheckBox");
            Assert.Equal(new[] { "3" }, Tiles(grid));
        }

        [Fact]
        public void EvolveWithMaterialCards()
        {
            StringWriter log = OpenEvolve();
            Tap(EVOLVE, "OnSelectedCard");
            Assert.Equal(new[] { "4" }, Tiles(EPICK + "/m_parentGrid"));
            TapTiles(EPICK + "/m_parentGrid", "4");
            Tap(EPICK, "OnGUIClickOk");
            // Choosing a target fetches its skill info before anything else is shown.
            Assert.Equal("UserCardId=4", Sent(log, "evolve.php?do=GetSkillInfo"));
            Assert.Equal("Skill 1/3", Text(EVOLVE + "/m_Lable_SkillInfo"));
            Assert.Equal("Cost: 5000 gold", Text(EVOLVE + "/m_Label_CostGold"));
            Assert.Equal("Kingdom Footman", Text(EVOLVE + "/m_Label_CardMaterialName"));
            Assert.Equal("/2", Text(EVOLVE + "/m_Label_CardMaterialNeed2"));

            Tap(EVOLVE + "/m_Draggablepanel/m_ParentGrid/00000002");
            Assert.Equal("Skill 2/3", Text(EVOLVE + "/m_Lable_SkillInfo"));
            Assert.Equal("Evolved Guard", Text(EVOLVE + "/m_Draggablepanel/m_ParentGrid/00000002/M_Label_SkillName"));

            EvolvePick("MaterialCardSelected", "7", "8");
            // Two materials are picked against the "/2" asked for.
            Assert.Equal("2", Text(EVOLVE + "/m_Label_CardMaterialNeed1"));
            Tap(EVOLVE, "OnEvolve");
            Assert.Equal(Say("EvoloveConfirm", "2", "Kingdom Footman", "Crowned Pal.."), Text("UIRoot/Agree_Cancel_MsgBox(Clone)/info"));
            Agree();
            // Type=2 is evolving with material cards; the base-card path below sends Type=1.
            Assert.Equal("Type=2 UserCardId1=4 UserCardId2=7_8 SkillId=1021", Sent(log, "evolve.php?do=EvolveCard"));
            Assert.Equal("1", Text(ERESULT + "/m_Label_EvolveTimesB"));
            Assert.Equal("2", Text(ERESULT + "/m_Label_EvolveTimesA"));
            Assert.Equal("None", Text(ERESULT + "/m_Label_SkillInfoB"));
            Assert.Equal("Evolved Might", Text(ERESULT + "/m_Label_SkillInfoA"));
            Assert.NotNull(Find(ERESULT + "/m_Transform_Finish"));
            // 12500 − 5000 = 7500.
            Assert.Equal(7500, UserData.Instance.Info.Coins);
            Assert.Equal(2, UserData.Instance.Cards.GetUserCardInfo("4").Evolution);

            Tap(ERESULT, "OnGUIClickOk");
            Assert.Equal("7500", Text(EVOLVE + "/m_Lable_Gold"));
            Assert.Equal("Evolutions: 1", Text(EVOLVE + "/m_Label_EvolveTimes"));
            Assert.Equal("0", Text(EVOLVE + "/m_Label_CardMaterialNeed1"));
        }

        [Fact]
        public void EvolvePreviewRollsBackAndTheConsumedCardsAreChecked()
        {
            StringWriter log = OpenEvolve(state => state["card.php?do=GetUserCards"]["Data"]["Cards"][4]["CardId"] = "101");
            Tap(EVOLVE, "OnEvolve");
            Assert.Equal(Say("EvolveNoTarget"), TakeInfoBox(false));
            EvolvePick("OnSelectedCard", "4");
            Tap(EVOLVE, "OnEvolve");
            Assert.Equal(Say("EvolveMaterialInfo"), TakeInfoBox(false));

            Tap(EVOLVE, "OnPreview");
            // A preview sends only the target and the skill.
            Assert.Equal("UserCardId1=4 SkillId=1020", Sent(log, "evolve.php?do=Preview"));
            UserCardInfo paladin = UserData.Instance.Cards.GetUserCardInfo("4");
            // The preview applies its values to the card locally.
            Assert.Equal(new[] { 2, 1020, 1 }, new[] { paladin.Evolution, paladin.SkillNew, paladin.WashTime });
            Assert.Null(Find(ERESULT + "/m_Transform_Finish"));
            // Closing the preview restores evolution, skill and wash count.
            Tap(ERESULT, "OnGUIClickOk");
            Assert.Equal(new[] { 1, 0, 0 }, new[] { paladin.Evolution, paladin.SkillNew, paladin.WashTime });

            // Base card: only another copy of the target, outside the decks.
            Tap(EVOLVE, "BaseCardSelected");
            Assert.Equal(new[] { "9" }, Tiles(EPICK + "/m_parentGrid"));
            TapTiles(EPICK + "/m_parentGrid", "9");
            Tap(EPICK, "OnGUIClickOk");
            // An evolved copy asks for the typed number.
            Tap(EVOLVE, "OnEvolve");
            string asked = Text("UIRoot/Input_Agree_Cancel_MsgBox(Clone)/info");
            Find("UIRoot/Input_Agree_Cancel_MsgBox(Clone)/m_pobjLabelInput").GetComponent<UIInput>().text = asked.Substring(asked.Length - 4);
            Tap("UIRoot/Input_Agree_Cancel_MsgBox(Clone)", "OnSureButton");
            Assert.Equal("Type=1 UserCardId1=4 UserCardId2=9 SkillId=1020", Sent(log, "evolve.php?do=EvolveCard"));
            Tap(ERESULT, "OnGUIClickOk");

            // Materials: the KeyCard's card outside the decks, no more than it asks for; a locked one is refused.
            Tap(EVOLVE, "MaterialCardSelected");
            Assert.Equal(new[] { "5", "7", "8" }, Tiles(EPICK + "/m_parentGrid"));
            // The third tap goes over the two that are needed. It is refused, and the selection
            // stays at two.
            TapTiles(EPICK + "/m_parentGrid", "7", "8", "5");
            Assert.Equal(Say("EvolveMetrialCardEnough"), TakeInfoBox(false));
            Tap(EPICK, "OnGUIClickOk");
            Assert.Equal("2", Text(EVOLVE + "/m_Label_CardMaterialNeed1"));
            // Card 8 is locked after it was picked, so the check happens at evolve time.
            UserData.Instance.cardLockList["8"] = null;
            Tap(EVOLVE, "OnEvolve");
            Assert.Equal(Say("LockInfo"), TakeInfoBox(false));
            // Only the base-card evolve above reached the server.
            Assert.Equal(1, Count(log, "evolve.php?do=EvolveCard"));
        }
    }
}
