// The deck screen (UICardGroup), the card and rune set editor (UICardsRunesSet) and its save, and the picker (SelectGroup).
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class DecksTests
    {
        /// <summary>
        /// Layer paths under UIRoot. Unity appends "(Clone)" to the names of instantiated prefabs.
        /// </summary>
        const string DECK = "UIRoot/NewOneCardGroup(Clone)";
        const string SET = "UIRoot/CardsRunesSet(Clone)";
        const string TIP = "UIRoot/TiptopCardDetails(Clone)";

        /// <summary>
        /// The sample state (group 1: cards 1-3, rune 1; group 2: card 4; two copies of the special
        /// card, user cards 21 and 22; a second Granite rune, user rune 21) with the player at a
        /// lower level than the sample's 45, then the given extra groups.
        /// </summary>
        static void Decks(JsonData state, int level, int extraGroups = 0)
        {
            state["user.php?do=GetUserinfo"]["Data"]["Level"] = level;
            JsonData reply = state["card.php?do=GetNewCardGroup"]["Data"];
            // The Groups array as JSON without its closing bracket, so new entries can be appended
            // and the bracket put back below. With extraGroups 2 this adds groups 3 and 4, each
            // with no cards and no runes. Ids start at 3 because the sample already holds groups 1
            // and 2.
            string groups = reply["Groups"].ToJson().TrimEnd(']');
            for (int i = 0; i < extraGroups; i++)
            {
                groups += ",{\"GroupId\":\"" + (3 + i) + "\",\"UserCardInfo\":[],\"UserRuneInfo\":[]}";
            }
            reply["Groups"] = JsonMapper.ToObject(groups + "]");
        }

        static void OpenDeck()
        {
            // A main screen is created only when no layer is up. After going back from the deck,
            // the button is pressed over whatever remains.
            if (UISystem.Instance.Top == null)
            {
                UISystem.Instance.CreateLayer("MainInterface/MainInterface");
            }
            // A bare ButtonCardGroup on a new object, clicked through SendMessage as a tap would
            // click it.
            new GameObject("button").AddComponent<ButtonCardGroup>().SendMessage("OnClick");
            Engine.Settle();
        }

        static string CardName(int slot)
        {
            GameObject name = Find(DECK + "/m_UICardMain/card" + slot + "/m_objCardUnLock/m_labelName");
            // Null for an empty or locked slot, which has no unlocked card object.
            return name == null ? null : name.GetComponent<UILabel>().text;
        }

        [Fact]
        public void DeckScreenShowsTheGroupStepsThroughGroupsAndOpensTheEditorFromACard()
        {
            StringWriter log = LoggedIn(state => Decks(state, 20));
            OpenDeck();
            GameObject deck = Find(DECK);
            // A default name reads "No." and the index followed by three spaces, while a renamed
            // group has two spaces. The index counts from 0 for group 1.
            Assert.Equal("No.0   Deck 1", Text(DECK + "/m_CardName"));
            Assert.Equal(new[] { "Kingdom Footman", "Forest Archer", "Tusk Raider", null }, new[] { CardName(1), CardName(2), CardName(3), CardName(4) });
            Assert.NotNull(Find(DECK + "/m_UICardMain/card7/m_objCardLock")); // 7 slots at level 20
            // Slot 7 has the lock frame but no padlock sprite, so it is open. Slot 8 is the first
            // shut one.
            Assert.Null(Find(DECK + "/m_UICardMain/card7/m_objCardLock/m_objCardLock_sprite"));
            Assert.NotNull(Find(DECK + "/m_UICardMain/card8/m_objCardLock/m_objCardLock_sprite"));
            Assert.NotNull(Find(DECK + "/m_UIRuneMain/rune1/icon")); // 2 rune slots, rune 1 in
            Assert.Null(Find(DECK + "/m_UIRuneMain/rune2/lock"));
            Assert.NotNull(Find(DECK + "/m_UIRuneMain/rune3/lock"));
            // A card cost of 13 out of the 25 allowed. Crowned Paladin, at cost 15, takes it to 28
            // in the editor test.
            Assert.Equal("13/25", Text(DECK + "/m_UICardUserInfo/m_uilabCost"));

            // The right button makes the next group the default on the server. The screen moves
            // only when the server accepts (see the refusal test).
            deck.SendMessage("OnCardGroupRightBtn");
            Engine.Settle();
            Assert.Contains("card.php?do=SetDefalutGroup", log.ToString());
            Assert.Contains("GroupId=2", log.ToString());
            Assert.Equal("2", UserData.Instance.Info.DefaultGroup);
            Assert.Equal("No.1   Deck 2", Text(DECK + "/m_CardName"));
            Assert.Equal("Crowned Paladin", CardName(1));
            // Group 2 is the last slot at level 20, so there is no right button.
            Assert.Null(Find(DECK + "/m_BtnRight"));

            deck.SendMessage("OnCardGroupLeftBtn");
            Engine.Settle();
            deck.SendMessage("OnCardGroupLeftBtn"); // left of the first group: the defence group
            Engine.Settle();
            Assert.Equal("Defense Deck", Text(DECK + "/m_CardName"));
            Assert.Equal("DF", Text(DECK + "/m_UICardUserInfo/m_uilabGroupID"));
            Assert.Null(Find(DECK + "/m_BtnLeft"));
            // The defence group has no cards in the sample.
            Assert.Null(CardName(1));

            deck.SendMessage("OnGUIShowCardGroupChg");
            Engine.Settle();
            Transform list = Find("UIRoot/SelectGroup(Clone)/m_Draggablepanel/m_ParentGrid").transform;
            // The picker lists the defence group first, then the groups in id order.
            Assert.Equal(new[] { "Defense Deck", "Deck 1", "Deck 2" }, new[] {
                list.GetChild(0).Find("txt").GetComponent<UILabel>().text,
                list.GetChild(1).Find("txt").GetComponent<UILabel>().text,
                list.GetChild(2).Find("txt").GetComponent<UILabel>().text });
            // Picking an entry closes the picker and shows that group.
            list.GetChild(2).Find("txt").SendMessage("OnClick");
            Engine.Settle();
            Assert.Null(Find("UIRoot/SelectGroup(Clone)"));
            Assert.Equal("Crowned Paladin", CardName(1));

            Tap(DECK + "/m_UICardMain/card1");
            // From a deck card, the details panel offers the set-up button. That button opens the
            // editor on its card panel only.
            Assert.Equal("round_peizhikapai", Sprite(TIP + "/m_uisprButton1"));
            Tap(TIP, "OnClickButton1");
            Assert.NotNull(Find(SET + "/m_objCardPanel"));
            Assert.Null(Find(SET + "/m_objRunePanel"));
        }

        [Fact]
        public void ARefusedDefaultKeepsTheOldGroup()
        {
            // The server refuses SetDefalutGroup here, so neither the default nor the shown group
            // moves.
            LoggedIn(state => Fail(state, "card.php?do=SetDefalutGroup", "no"));
            OpenDeck();
            Tap(DECK, "OnCardGroupRightBtn");
            Assert.Equal("1", UserData.Instance.Info.DefaultGroup);
            Assert.Equal("Kingdom Footman", CardName(1));
        }

        [Fact]
        public void ARefusedMoveFromAnEmptySlotKeepsTheDefaultGroup()
        {
            LoggedIn();
            OpenDeck();
            Tap(DECK, "OnCardGroupRightBtn");
            Tap(DECK, "OnCardGroupRightBtn"); // an empty slot
            // Only the move back, made after reaching the empty slot, is refused.
            EditState(state => Fail(state, "card.php?do=SetDefalutGroup", "no"));
            Tap(DECK, "OnCardGroupLeftBtn");
            // Stepping onto an empty slot did not change the default, and the refused move back
            // leaves it at 2. Reopening therefore shows group 2's card.
            Assert.Equal("2", UserData.Instance.Info.DefaultGroup);
            Tap(DECK, "OnGUIExitGardGroup");
            OpenDeck();
            Assert.Equal("Crowned Paladin", CardName(1));
        }

        [Fact]
        public void ARenamedGroupKeepsItsNameAfterARestart()
        {
            LoggedIn();
            OpenDeck();
            Tap(DECK, "OnGUIShowCardGroupChangeName");
            Find(DECK + "/ChangeCardGroupName(Clone)/m_Input").GetComponent<UIInput>().text = "Vanguard";
            Tap(DECK + "/ChangeCardGroupName(Clone)", "OnClickSure");
            Assert.Null(Find(DECK + "/ChangeCardGroupName(Clone)"));
            Assert.Equal("No.0  Vanguard", Text(DECK + "/m_CardName"));

            // Reload the stored preferences as a restart would, so the name has to come from
            // storage rather than from memory.
            PlayerPrefs.Reload();
            UISystem.Instance.Backward(Find(DECK));
            OpenDeck();
            Assert.Equal("No.0  Vanguard", Text(DECK + "/m_CardName"));
        }

        [Fact]
        public void AGroupSlotIsForSaleFromLevel35AndBuyingItTakesTheCash()
        {
            LoggedIn(state => Decks(state, 20, 0));
            OpenDeck();
            Tap(DECK, "OnCardGroupRightBtn");
            Assert.Null(Find(DECK + "/m_BuyCardGroup")); // the last slot at level 20 is a group: nothing to buy

            // At level 35 with four groups, the fifth slot is the one for sale. Four steps right
            // from group 1 reach it.
            StringWriter log = LoggedIn(state => Decks(state, 35, 2));
            OpenDeck();
            GameObject deck = Find(DECK);
            for (int i = 0; i < 4; i++)
            {
                deck.SendMessage("OnCardGroupRightBtn");
                Engine.Settle();
            }
            Assert.NotNull(Find(DECK + "/m_BuyCardGroup"));
            // An unbought slot has no set-up button.
            Assert.Null(Find(DECK + "/m_SetCard"));
            deck.SendMessage("OnGUIShowCardGroupBuy");
            Engine.Settle();
            GameObject box = Find("UIRoot/Agree_Cancel_Buy_MsgBox(Clone)");
            Assert.Equal("Buy a new deck slot for 100 gems?", box.transform.Find("m_pobjLabel").GetComponent<UILabel>().text);
            box.SendMessage("OnSureButton");
            Engine.Settle();
            Assert.Contains("card.php?do=BuyCardGroup", log.ToString());
            Assert.Equal(200, UserData.Instance.Info.Cash);
        }

        [Fact]
        public void CardEditorEquipsAndTakesOutCardsWithinTheCopyLimitAndShowsTheCost()
        {
            LoggedIn();
            OpenDeck();
            Tap(DECK, "OnGUIShowGroupSet");
            string grid = SET + "/m_objCardPanel/m_CardList/m_CardGrid/";
            string slots = SET + "/m_objCardPanel/m_UICardPlaceMain/";
            Assert.Equal("13", Text(slots + "m_uilabNowCost"));
            Assert.Equal("25", Text(slots + "m_uilabAllCost"));
            Assert.NotNull(Find(grid + "1/m_uisprIsSelect"));

            Tap(grid + "4"); // Crowned Paladin +1: cost 15
            Assert.NotNull(Find(slots + "slot4/m_objCardHead/m_objCardHeadMsg"));
            Assert.Equal("28", Text(slots + "m_uilabNowCost"));
            // Over the 25 limit the current cost turns red. Back under the limit, it is white
            // again.
            Assert.Equal(Color.red, Find(slots + "m_uilabNowCost").GetComponent<UILabel>().color);
            Tap(grid + "4");
            Assert.Null(Find(slots + "slot4/m_objCardHead/m_objCardHeadMsg"));
            Assert.Equal("13", Text(slots + "m_uilabNowCost"));
            Assert.Equal(Color.white, Find(slots + "m_uilabNowCost").GetComponent<UILabel>().color);

            Tap(grid + "21"); // the special card: one copy a deck
            Assert.Equal("1", Text(grid + "22/m_Transform_limit/m_Label_Currentnum"));
            Assert.Equal("/1", Text(grid + "22/m_Transform_limit/m_Label_Maxnum"));
            // A second copy of the limited card is refused. It gets no mark and no slot, and the
            // count stays at 1.
            Tap(grid + "22");
            Assert.Null(Find(grid + "22/m_uisprIsSelect"));
            Assert.Null(Find(slots + "slot5/m_objCardHead/m_objCardHeadMsg"));
            Assert.Equal("1", Text(grid + "22/m_Transform_limit/m_Label_Currentnum"));

            Tap(slots + "slot4"); // the equipped copy: "take out"
            Tap(TIP, "OnClickButton1");
            Assert.Null(Find(grid + "21/m_uisprIsSelect"));
            // Once no copy is equipped, the limit counter is hidden.
            Assert.Null(Find(grid + "21/m_Transform_limit"));
        }

        [Fact]
        public void RuneEditorRefusesASecondRuneOfAKindAndFollowsTheLevelsSlots()
        {
            LoggedIn(state => Decks(state, 20)); // 2 rune slots at level 20, the third locked
            OpenDeck();
            Tap(DECK, "OnGUIShowRunesSet");
            string grid = SET + "/m_objRunePanel/m_RuneList/m_RuneGrid/";
            string slots = SET + "/m_objRunePanel/m_UIRunePlaceMain/";
            Assert.NotNull(Find(slots + "slot1/icon"));
            Assert.Null(Find(slots + "slot2/lock"));
            Assert.NotNull(Find(slots + "slot3/lock"));

            Tap(grid + "21"); // a second Granite rune
            // Rune 21 is another Granite like the equipped rune 1, so it is refused with a
            // message.
            Assert.Equal("You cannot equip the same rune twice.", Text("UIRoot/Alpha_MsgBox(Clone)/info"));
            Assert.Null(Find(grid + "21/m_uisprIsSelect"));

            Tap(grid + "2");
            Assert.NotNull(Find(slots + "slot2/icon"));
            Assert.NotNull(Find(grid + "2/m_uisprIsSelect"));
            Tap(grid + "3"); // no free slot
            Assert.Null(Find(grid + "3/m_uisprIsSelect"));

            // Taking rune 2 out frees slot 2 and clears its mark in the list.
            Tap(slots + "slot2");
            Tap(TIP, "OnClickButton1");
            Assert.Null(Find(slots + "slot2/icon"));
            Assert.Null(Find(grid + "2/m_uisprIsSelect"));
        }

        [Fact]
        public void ADeckRuneMissingFromTheRuneListLetsOtherRunesIn()
        {
            // The rune list holds only user rune 2, so the deck's rune 1 is not in it.
            LoggedIn(state => state["rune.php?do=GetUserRunes"]["Data"]["Runes"] = JsonMapper.ToObject("[{\"UserRuneId\":\"2\",\"RuneId\":\"3\",\"Level\":0,\"Exp\":0}]"));
            OpenDeck();
            Tap(DECK, "OnGUIShowRunesSet");
            Tap(SET + "/m_objRunePanel/m_RuneList/m_RuneGrid/2");
            // Rune 1 still shows in slot 1, and rune 2 still goes into slot 2.
            Assert.NotNull(Find(SET + "/m_objRunePanel/m_UIRunePlaceMain/slot1/icon"));
            Assert.NotNull(Find(SET + "/m_objRunePanel/m_UIRunePlaceMain/slot2/icon"));
        }

        const string CARDS = SET + "/m_objCardPanel/m_CardList/m_CardGrid/";

        /// <summary>LoggedIn, with the game server's session kept as the login screens keep it (the
        /// stand-in keeps a player's decks by it).</summary>
        static StringWriter Session(System.Action<JsonData> edit = null)
        {
            StringWriter log = LoggedIn(edit);
            // AuthSerial is converted through its text form, so the reply may carry it as a string
            // or a number. Anything that is not numeric throws.
            GameServerLogin.Login(res => Common.AuthSerial = System.Convert.ToInt64(res.Data["AuthSerial"].ToString()));
            Engine.Settle();
            return log;
        }

        [Fact]
        public void LeavingTheCardEditorSavesTheSetAndTheDeckShowsIt()
        {
            StringWriter log = Session();
            OpenDeck();
            Tap(DECK, "OnGUIShowGroupSet");
            // 5 goes in, 7 goes in, then 5 comes out, so only 7 is added.
            Tap(CARDS + "5");
            Tap(CARDS + "7");
            Tap(CARDS + "5");
            // Leaving the editor sends the save, and the editor then closes.
            Tap(SET, "OnClickBack");
            Assert.Contains("card.php?do=SetCardGroup", log.ToString());
            // The save lists the group id, then the user card ids joined by underscores in slot
            // order, then the runes.
            Assert.Contains("GroupId=1 Cards=1_2_3_7 Runes=1", log.ToString());
            Assert.Null(Find(SET));
            Assert.Equal("Kingdom Footman", CardName(4));
            // Card 7 is another Kingdom Footman, costing 4, so the cost becomes 13 + 4 = 17.
            Assert.Equal("17/25", Text(DECK + "/m_UICardUserInfo/m_uilabCost"));
        }

        [Fact]
        public void LeavingTheRuneEditorSavesTheRunesAndTheDeckShowsThem()
        {
            StringWriter log = Session();
            OpenDeck();
            Tap(DECK, "OnGUIShowRunesSet");
            Tap(SET + "/m_objRunePanel/m_RuneList/m_RuneGrid/2");
            Tap(SET, "OnClickBack");
            Assert.Contains("GroupId=1 Cards=1_2_3 Runes=1_2", log.ToString());
            Assert.NotNull(Find(DECK + "/m_UIRuneMain/rune2/icon"));
        }

        [Fact]
        public void ADeckOverTheLeadershipIsNotSavedAndTheCostTutorialShows()
        {
            // Progress for every guide but 10, so the cost guide is the one free to start.
            StringWriter log = LoggedIn(state => state["user.php?do=GetUserinfo"]["Data"]["FreshStep"] = JsonMapper.ToObject(
                "{\"1\":21,\"2\":16,\"3\":17,\"4\":9,\"5\":16,\"6\":5,\"7\":7,\"8\":3,\"9\":9,\"11\":5,\"12\":5,\"13\":1,\"14\":3}"));
            OpenDeck();
            Tap(DECK, "OnGUIShowGroupSet");
            // Crowned Paladin takes the cost to 28, over 25.
            Tap(CARDS + "4");
            Tap(SET, "OnClickBack");
            // Over the limit, going back neither saves nor closes the editor.
            Assert.DoesNotContain("SetCardGroup", log.ToString());
            Assert.NotNull(Find(SET));
            Assert.Equal("Your deck's total COST is too high!", Text("UIRoot/Cost1_Dialog(Clone)/m_pobjContent"));
        }

        [Fact]
        public void CardsSetInABoughtSlotMakeANewGroupThatTheDeckShows()
        {
            StringWriter log = Session();
            OpenDeck();
            for (int i = 0; i < 4; i++)
            {
                Tap(DECK, "OnCardGroupRightBtn"); // the last slot, for sale
            }
            Tap(DECK, "OnGUIShowCardGroupBuy");
            Tap("UIRoot/Agree_Cancel_Buy_MsgBox(Clone)", "OnSureButton");
            Tap(DECK, "OnGUIShowGroupSet");
            Tap(CARDS + "5");
            Tap(SET, "OnClickBack");
            // GroupId=0 asks for a new group. The deck then shows that group as Deck 3.
            Assert.Contains("GroupId=0 Cards=5 Runes=", log.ToString());
            Assert.Equal("No.2   Deck 3", Text(DECK + "/m_CardName"));
            Assert.Equal("Ember Imp", CardName(1));
        }

        [Fact]
        public void TakingARuneOffOnTheDeckScreenSavesTheGroupWithoutIt()
        {
            StringWriter log = Session();
            OpenDeck();
            Tap(DECK + "/m_UIRuneMain/rune1");
            Tap(TIP, "OnClickButton1");
            // With no runes left the Runes field is empty, so the logged line ends right after it.
            Assert.Contains("GroupId=1 Cards=1_2_3 Runes=" + System.Environment.NewLine, log.ToString());
            Assert.Null(Find(DECK + "/m_UIRuneMain/rune1/icon"));
        }

        [Fact]
        public void PickerMarksTheSelectedEntryAndCallsBackWithTheTappedOne()
        {
            Fresh();
            int picked = -1;
            int ret = -1;
            SelectGroup box = null;
            UISystem.Instance.CreateMessageBox("CommonWindows/SelectGroup", layer =>
            {
                box = layer.GetComponent<SelectGroup>();
                box.AddElement("startLv_1", 1);
                box.AddElement("startLv_2", 2);
                box.AddElement("startLv_3", 3);
                // Selects the entry whose value is 2, which is the one centred.
                box.setSelectElement(2);
                box.SetCallback(r => ret = r);
                box.ShowGroup(id => picked = id);
            });
            Engine.Settle();
            Transform list = box.m_ParentGrid.transform;
            Assert.Equal("2 Stars", list.GetChild(1).Find("txt").GetComponent<UILabel>().text);
            Assert.Same(list.GetChild(1).gameObject, list.GetComponent<UICenterOnChild>().centeredObject);

            list.GetChild(2).Find("txt").SendMessage("OnClick"); // not the centred one
            Engine.Settle();
            Assert.Equal(-1, picked);
            // Only the centred entry answers. The callback gets its value 2 and the picker closes.
            list.GetChild(1).Find("txt").SendMessage("OnClick");
            Engine.Settle();
            Assert.Equal(2, picked);
            Assert.Equal(4, ret);
            Assert.Null(Find("UIRoot/SelectGroup(Clone)"));
        }
    }
}
