// The card and rune codices, the card and rune detail popups, and the card and rune tiles.
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    /// <summary>Stands in for a sell screen that gets a picked tile's OnRemoveCard.</summary>
    public class RemoveProbe : MonoBehaviour
    {
        public string Removed;

        void OnRemoveCard(string id)
        {
            Removed = id;
        }
    }

    public class CardsRunesTests
    {
        const string TIP = "UIRoot/TiptopCardDetails(Clone)";
        const string CARD = TIP + "/m_TipCardMsg/";
        const string RUNE = TIP + "/m_TipRuneMsg/";

        /// <summary>
        /// A tile counts as lit (owned) when its header sprite is hidden. A missing tile makes
        /// grid.Find return null, so the test fails with a NullReferenceException rather than a
        /// failed assertion.
        /// </summary>
        static bool Lit(Transform grid, string name)
        {
            return !grid.Find(name + "/m_uiHeaderSprite").gameObject.activeSelf;
        }

        static void CloseTip()
        {
            Tap(TIP, "OnClickClose");
        }

        /// <summary>
        /// A null parent leaves the tile at the scene root. If the resource is not a GameObject,
        /// the "as" cast gives null and the next line throws.
        /// </summary>
        static GameObject Tile(string view, Transform parent = null)
        {
            GameObject go = Object.Instantiate(Resources.Load(view)) as GameObject;
            go.transform.parent = parent;
            return go;
        }

        /// <summary>The player's cards and runes (UserData.Cards, Runes).</summary>
        static void LoadCards()
        {
            // Tiles and detail popups look up owned card "4" and rune "1", so the player's cards
            // must be loaded before them.
            UserData.Instance.RequestUserCards();
            Engine.Settle();
        }

        [Fact]
        public void CardCodexListsARaceTabWithOwnedCardsLitAndOpensTheirDetails()
        {
            LoggedIn();
            UISystem.Instance.CreateLayer("MainInterface/MainInterface");
            Open("MainInterface/Menu_Cards");
            GameObject menu = Find("UIRoot/Menu_Cards(Clone)");
            Transform grid = menu.transform.Find("ListPostion/m_objGrids");
            // Once the codex has built, no loading overlay is left behind.
            Assert.Null(Find("UIRoot/Loading(Clone)"));
            Assert.Equal(4, grid.childCount); // Kingdom: 101-104
            Assert.True(Lit(grid, "1_1_0000000101"));
            Assert.False(Lit(grid, "1_2_0000000102"));

            // Tapping an unlit (unowned) tile must open no detail popup.
            grid.Find("1_2_0000000102").SendMessage("OnClickCard");
            Engine.Settle();
            Assert.Null(Find(TIP));
            grid.Find("1_1_0000000101").SendMessage("OnClickCard");
            Engine.Settle();
            Assert.Equal("Kingdom Footman", Text(CARD + "m_labelName"));
            CloseTip();

            // Names lists the children in sibling order, so this also checks the Special tab's
            // ordering.
            menu.SendMessage("OnClickSpecial");
            Engine.Settle();
            Assert.Equal(new[] { "99_3_0000009901", "96_1_0000009601", "95_2_0000009501" }, Names(grid));
            Assert.True(Lit(grid, "99_3_0000009901"));
            Assert.False(Lit(grid, "96_1_0000009601"));

            menu.SendMessage("OnBackButton");
            Engine.Settle();
            Assert.Null(Find("UIRoot/Menu_Cards(Clone)"));
        }

        /// <summary>
        /// Children are read in sibling index order, which is the order the grid lays them out.
        /// </summary>
        static string[] Names(Transform grid)
        {
            string[] names = new string[grid.childCount];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = grid.GetChild(i).name;
            }
            return names;
        }

        [Fact]
        public void CodexThatTheServerRefusesCloses()
        {
            // If the card id request fails, the codex must close and take its loading overlay with
            // it.
            LoggedIn(state => Fail(state, "card.php?do=GetUserCardIds", "down"));
            UISystem.Instance.CreateLayer("MainInterface/MainInterface");
            Open("MainInterface/Menu_Cards");
            Assert.Null(Find("UIRoot/Menu_Cards(Clone)"));
            Assert.Null(Find("UIRoot/Loading(Clone)"));
        }

        [Fact]
        public void RuneCodexLightsOwnedRunesTogglesPropertyGroupsAndOpensDetails()
        {
            LoggedIn();
            Open("MainInterface/Menu_Runes");
            GameObject menu = Find("UIRoot/Menu_Runes(Clone)");
            Transform grid = menu.transform.Find("ListPostion/m_objGrids");
            // All eight runes are shown together before any property filter is tapped.
            Assert.Equal(8, grid.childCount);
            Assert.True(Lit(grid, "1_1_0000000001"));
            Assert.False(Lit(grid, "1_3_0000000002"));
            Assert.True(Lit(grid, "4_2_0000000007"));

            // The first tap hides the 1_ tiles and keeps 2_2. The second tap brings them back, so
            // the button toggles.
            menu.SendMessage("OnClickGround");
            Engine.Settle();
            Assert.False(grid.Find("1_1_0000000001").gameObject.activeSelf);
            Assert.False(grid.Find("1_3_0000000002").gameObject.activeSelf);
            Assert.True(grid.Find("2_2_0000000003").gameObject.activeSelf);
            menu.SendMessage("OnClickGround");
            Engine.Settle();
            Assert.True(grid.Find("1_1_0000000001").gameObject.activeSelf);

            grid.Find("4_2_0000000007").SendMessage("OnClickRune");
            Engine.Settle();
            Assert.Equal("Spark Rune", Text(RUNE + "m_labName"));
            // Only the rune panel is filled, and the card panel is absent.
            Assert.False(Find(CARD.TrimEnd('/')) != null);
        }

        [Fact]
        public void CardDetailShowsTheCardAtItsLevelWithEvolutionAndNewSkill()
        {
            Fresh();
            TiptopCardDetails.CreateBaseCardID("104", 10, 0, 5, 1020, 2);
            Engine.Settle();
            Assert.Equal("Crowned Paladin", Text(CARD + "m_labelName"));
            Assert.Equal("Kingdom", Text(CARD + "m_OutCardRace"));
            Assert.Equal(new[] { "num_1", "num_7" }, new[] { Sprite(CARD + "m_Cost1_1"), Sprite(CARD + "m_Cost1_2") }); // 14 + 3
            Assert.Equal(new[] { "num_1", "num_0" }, new[] { Sprite(CARD + "m_Level1_1"), Sprite(CARD + "m_Level1_2") });
            Assert.Equal("420", Text(CARD + "m_labelAttack"));
            Assert.Equal("1270", Text(CARD + "m_labelHP"));
            Assert.Equal("4", Text(CARD + "m_labelTimeWait"));
            Assert.Equal(5, Find(CARD + "m_StarNumManager").GetComponentsInChildren<UISprite>().Length);
            Assert.Equal("Max", Text(CARD + "m_EvolveNum"));
            Assert.Equal("Evolved 2 times", Text(CARD + "m_EvolveTimes"));
            // The base skill, both locked ones (open at 10) and the evolution skill.
            Assert.Equal(4, Find(CARD + "m_Skills").transform.childCount);
            Transform texts = Find(CARD + "m_SkillTxts").transform;
            Assert.Equal("Evolved Might", texts.GetChild(3).Find("m_labelName").GetComponent<UILabel>().text);
            Assert.Equal("Raises the attack of this card by 10%.", texts.GetChild(3).Find("m_labelDesc").GetComponent<UILabel>().text);
            // A base card shows no exp frame, and a card without a deck limit shows no limit line.
            // 9901 below has a limit.
            Assert.Null(Find(CARD + "m_ExpFrame"));
            Assert.Null(Find(CARD + "m_Limit"));
            CloseTip();

            TiptopCardDetails.CreateBaseCardID("9901");
            Engine.Settle();
            Assert.Equal("Max per deck: 1", Text(CARD + "m_Limit/m_LimitLabel"));
        }

        [Fact]
        public void OwnedCardDetailShowsItsExpAndCallsBackWithTheButtonTapped()
        {
            LoggedIn();
            LoadCards();
            string got = null;
            // "4" here is the player's own card (a Crowned Paladin stored with one evolution), not
            // a base card id.
            TiptopCardDetails.CreateCardID("4", "round_xiexia", "round_queding", (id, btn) => got = id + ":" + btn);
            Engine.Settle();
            Assert.Equal("150/550", Text(CARD + "m_labeExpNum")); // exp 2900 at level 10: 2750..3300
            Assert.Equal("+1", Text(CARD + "m_EvolveNum"));
            // 15 is the base cost 14 plus 1 for the stored evolution.
            Assert.Equal(new[] { "num_1", "num_5" }, new[] { Sprite(CARD + "m_Cost1_1"), Sprite(CARD + "m_Cost1_2") });
            Assert.Equal("round_xiexia", Sprite(TIP + "/m_uisprButton1"));
            Assert.Equal("round_queding", Sprite(TIP + "/m_uisprButton2"));

            // Button 1 reports index 0 to the callback, and the popup closes itself.
            Tap(TIP, "OnClickButton1");
            Assert.Equal("4:0", got);
            Assert.Null(Find(TIP));
        }

        [Fact]
        public void RuneDetailShowsTheSkillOfItsLevelTheConditionAndExp()
        {
            LoggedIn();
            LoadCards();
            TiptopCardDetails.CreateRuneID("1");
            Engine.Settle();
            Assert.Equal("Granite Rune", Text(RUNE + "m_labName"));
            Assert.Equal("rune1", Sprite(RUNE + "m_property"));
            Assert.Equal("Earth", Text(RUNE + "m_labeOutRuneProperty"));
            Assert.Equal("num_2", Sprite(RUNE + "m_Level1"));
            Assert.Equal("Stone Guard 3", Text(RUNE + "m_labeOutSkillName"));
            Assert.Equal("Your cards take 20 less damage from each attack for one round.", Text(RUNE + "m_labeOutSkillTxt"));
            Assert.Equal("Triggers when an enemy card attacks.", Text(RUNE + "m_labeOutCondition"));
            Assert.Equal("30/160", Text(RUNE + "m_labeOutExpNum")); // exp 150 at level 2: 120..280
            Assert.Single(Find(RUNE + "m_StarNumManager").GetComponentsInChildren<UISprite>());
            Assert.Null(Find(CARD.TrimEnd('/')));
            CloseTip();

            // Opened this way, the rune shows no exp frame.
            TiptopCardDetails.CreateBaseRuneID("8", null, null, null, false);
            Engine.Settle();
            Assert.Equal("Inferno Rune", Text(RUNE + "m_labName"));
            Assert.Null(Find(RUNE + "m_ExpFrame"));
        }

        [Fact]
        public void TilesShowTheirCardOrRuneAndTheirTapsDoWhatTheirCodeSays()
        {
            LoggedIn();
            LoadCards();
            Transform parent = new GameObject("list").transform;

            UICardElement card = Tile("CardGroup/UICardElement", parent).GetComponent<UICardElement>();
            card.setCard("4", 10, false);
            // The name is cut to its first 11 characters ("Crowned Pal") followed by "..".
            Assert.Equal("Crowned Pal..", card.m_labName.text);
            Assert.Equal("420", card.m_labelAttack.text);
            // 15 is 14 plus 1 for the stored evolution, as in the detail popup.
            Assert.Equal("15", card.m_labelCost.text);
            Assert.Equal("+1", card.m_EvolveTimes.text);
            Assert.True(card.lockSprite.gameObject.activeSelf);

            UIRuneElement rune = Tile("CardGroup/UIRuneElement", parent).GetComponent<UIRuneElement>();
            rune.setRune("2", 0, true);
            Assert.Equal("Tide Rune", rune.m_labName.text);
            Assert.Equal("rune2", rune.m_property.spriteName);
            Assert.True(rune.m_uisprIsSelect.gameObject.activeSelf);

            CardAward award = Tile("CommonWindows/CardAward").GetComponent<CardAward>();
            award.Init("203");
            Assert.Equal("Thornback Stag", award.m_labName.text);
            Assert.Equal("cardbg_senlin_m", award.m_uisprCardBackground.spriteName);
            Assert.Equal("11", award.m_objCost.text);
            award.SendMessage("OnClickCard");
            Engine.Settle();
            Assert.Equal("Thornback Stag", Text(CARD + "m_labelName"));
            CloseTip();

            SmallCardAward small = Tile("CommonWindows/SmallCardAward").GetComponent<SmallCardAward>();
            small.Init("104");
            Assert.Equal(5, small.m_StarNumManager.GetComponentsInChildren<UISprite>().Length);
            Assert.True(small.m_uitexCardTex.gameObject.activeSelf);

            FeebleCard feeble = Tile("CommonWindows/FeebleCard").GetComponent<FeebleCard>();
            // The level passed here is the level shown in the detail popup (num_7).
            feeble.SetCard("402", 7);
            Assert.Equal("Bone Jailer", feeble.m_labelName.text);
            feeble.SendMessage("OnClick");
            Engine.Settle();
            Assert.Equal("num_7", Sprite(CARD + "m_Level1"));
            CloseTip();

            RemoveProbe sell = new GameObject("sell").AddComponent<RemoveProbe>();
            // The sell probe must be the tile's parent for OnRemoveCard to reach it.
            PreyCardRune picked = Tile("CommonWindows/PreyCardRune", sell.transform).GetComponent<PreyCardRune>();
            picked.SetCard("2");
            Assert.Equal("Forest Archer", picked.m_labelName.text);
            Assert.Equal("3", picked.m_labelLevel.text);
            picked.SendMessage("OnClick");
            Engine.Settle();
            Assert.Equal("2", sell.Removed);
            // After reporting, the picked tile leaves its parent.
            Assert.Equal(0, sell.transform.childCount);
        }

        [Fact]
        public void LabelHelpersShowTheFilterTheyAreSent()
        {
            Fresh();
            // The label sits on a child, while the filter component and the message go to the
            // holder. The filter has to reach its child's label.
            StringIDLabel Label(out GameObject holder)
            {
                holder = new GameObject("filter");
                GameObject child = new GameObject("txt");
                child.transform.parent = holder.transform;
                return child.AddComponent<StringIDLabel>();
            }
            StringIDLabel star = Label(out GameObject starGo);
            starGo.AddComponent<UIStarTxt>();
            // TherrStar is the enum member as defined in Common.UIStar.
            starGo.SendMessage("OnGUIStar", Common.UIStar.TherrStar);
            Assert.Equal("3 Stars", star.text);

            StringIDLabel race = Label(out GameObject raceGo);
            raceGo.AddComponent<UIRacePropertyTxt>();
            raceGo.SendMessage("OnGUICardRace", Common.UICardRace.HellRace);
            Assert.Equal("Hell", race.text);
            raceGo.SendMessage("OnGUIRuneProperty", Common.UIRuneProperty.WaterProperty);
            Assert.Equal("Water", race.text);

            GameObject typeGo = new GameObject("type");
            StringIDLabel type = typeGo.AddComponent<StringIDLabel>();
            typeGo.AddComponent<TxtForMsgType>();
            // Here the label and the filter share one object, with no child.
            typeGo.SendMessage("OnMsgType", 0);
            Assert.Equal("Select a Card to Enhance", type.text);
        }

        [Fact]
        public void EvolutionRaisesTheCostByOneTwoOrThree()
        {
            LoggedIn();
            LoadCards();
            UICardElement card = Tile("CardGroup/UICardElement", new GameObject("list").transform).GetComponent<UICardElement>();
            string[] costs = new string[6];
            // Evolutions add 1 from the first, 2 from the third and 3 from the fifth: 4, 5, 5, 6,
            // 6, 7.
            for (int evolves = 0; evolves <= 5; evolves++)
            {
                card.setCard("1", 5, false, evolves); // Kingdom Footman, cost 4
                costs[evolves] = card.m_Sprite_cost0.spriteName;
            }
            Assert.Equal(new[] { "num_4", "num_5", "num_5", "num_6", "num_6", "num_7" }, costs);
            // An explicit 0 evolutions overrides the stored +1, giving 14 rather than 15. A
            // two-digit cost is drawn with the cost1 and cost2 sprites.
            card.setCard("4", 10, false, 0); // Crowned Paladin, cost 14, stored at +1
            Assert.Equal(new[] { "num_1", "num_4" }, new[] { card.m_Sprite_cost1.spriteName, card.m_Sprite_cost2.spriteName });
        }

        [Fact]
        public void LockedSkillsOpenAtLevelsFiveAndTen()
        {
            Fresh();
            // The popup is closed after each count so the next call starts from none.
            int Icons(int level)
            {
                TiptopCardDetails.CreateBaseCardID("104", level, 0);
                Engine.Settle();
                int n = Find(CARD + "m_Skills").transform.childCount;
                CloseTip();
                return n;
            }
            // Only unlocked skills get an icon: one below level 5, two from 5, three from 10.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { Icons(4), Icons(5), Icons(10) });

            TiptopCardDetails.CreateBaseCardID("104", 4, 0);
            Engine.Settle();
            Transform texts = Find(CARD + "m_SkillTxts").transform;
            // Skill texts list all three skills, locked ones included.
            Assert.Equal(3, texts.childCount);
            // The base skill is never locked, so it has no unlock label.
            Assert.False(texts.GetChild(0).Find("m_LockLevel").gameObject.activeSelf);
            Assert.Equal("Unlocks at level 5", texts.GetChild(1).Find("m_LockLevel").GetComponent<UILabel>().text);
            Assert.Equal("Unlocks at level 10", texts.GetChild(2).Find("m_LockLevel").GetComponent<UILabel>().text);
        }
    }
}
