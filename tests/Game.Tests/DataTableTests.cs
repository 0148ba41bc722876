// The static data tables (src/Resources/Data) and the look-ups the screens rest on.

using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class DataTableTests
    {
        [Fact]
        public void CardByIdHasAStatForEveryLevel()
        {
            Fresh();
            CardInfo card = CardDataBase.Instance.GetCardForID("104");
            Assert.Equal("Crowned Paladin", card.CardName);
            // Stats are indexed by level 0 to max inclusive, hence max + 1 entries. Rune ExpArray
            // below has exactly max entries.
            Assert.Equal(CardInfo.m_cn32MaxLevel + 1, card.AttackArray.Length); // levels 0 to 15
            Assert.Equal(CardInfo.m_cn32MaxLevel + 1, card.ExpArray.Length);
            Assert.Equal("101_2", card.KeyCard);
            Assert.Equal("Holy Light", SkillDataBase.Instance.GetSkillData(card.Skill).Name);
            // Unknown card and skill ids give null rather than throwing.
            Assert.Null(CardDataBase.Instance.GetCardForID("123456"));
            Assert.Null(SkillDataBase.Instance.GetSkillData("0"));
        }

        [Fact]
        public void EveryRaceAndStarHasCards()
        {
            Fresh();
            CardInfo[] cards = CardDataBase.Instance.GetCards(CardMask.All);
            Assert.Equal(19, cards.Length);
            // The masks All and ALL select the same 19 cards.
            Assert.Equal(cards.Length, CardDataBase.Instance.GetCards(CardMask.ALL).Length);
            foreach (int race in new int[] { (int)CardType.CT_KINGDOM, (int)CardType.CT_FOREST, (int)CardType.CT_SAVAGE, (int)CardType.CT_HELL, (int)CardType.CT_SPECIAL })
            {
                // Race is stored as a string, so it is parsed before comparing with the enum.
                Assert.Contains(cards, c => int.Parse(c.Race) == race);
            }
            for (int star = 1; star <= 5; star++)
            {
                // The round trip through UIStar checks that its values equal the star counts 1 to
                // 5.
                Assert.Contains(cards, c => c.Star == star && c.Star == (int)(Common.UIStar)star);
            }
            Assert.Equal("cardbg_senlin_m", CardDataBase.GetCardFrameMiddle("2", 3));
            // At the maximum level, the frame name takes the _max suffix.
            Assert.Equal("cardbg_diyu_m_max", CardDataBase.GetCardFrameMiddle("4", CardInfo.m_cn32MaxLevel));
            Assert.Equal("cardbg_teshu_s", CardDataBase.GetCardFrameSmall("99", 0));
        }

        [Fact]
        public void RuneHasASkillForEachLevel()
        {
            Fresh();
            Assert.Equal(8, RuneDataBase.Instance.GetRunes(RuneMask.All).Length);
            RuneInfo rune = RuneDataBase.Instance.GetRuneForID("8");
            Assert.Equal(((int)Common.UIRuneProperty.FireProperty).ToString(), rune.Property);
            Assert.Equal(RuneInfo.m_cn32MaxLevel, rune.ExpArray.Length);
            Assert.Equal("Firestorm 1", SkillDataBase.Instance.GetSkillData(rune.LockSkill1).Name);
            Assert.Equal("Firestorm 5", SkillDataBase.Instance.GetSkillData(rune.LockSkill5).Name);
            Assert.Null(RuneDataBase.Instance.GetRuneForID("99"));
        }

        [Fact]
        public void MapsChainTheirStagesToABossAndAMaze()
        {
            Fresh();
            MapDataBase.MapData map = MapDataBase.Instance.GetMapData("1");
            Assert.Equal(2, MapDataBase.Instance.MapArray.Length);
            // The first map and its first stage have no predecessor, which shows as a null
            // look-up.
            Assert.Null(MapDataBase.Instance.GetMapData(map.Prev));
            Assert.Null(MapDataBase.Instance.GetStageData(map.Get(0).Prev));
            // Stage 0 is skipped because its Prev resolves to nothing.
            for (int i = 1; i < map.StageCount; i++)
            {
                Assert.Equal(i, map.Get(i).Rank);
                Assert.Equal("1", map.Get(i).MapID);
                Assert.NotNull(MapDataBase.Instance.GetStageData(map.Get(i).Prev));
            }
            Assert.Equal("5", map.BossStage.ID);
            Assert.True(map.BossStage.GetLevel(0).FirstBlood);
            Assert.Equal("Defeat the bandit chief", map.BossStage.GetLevel(0).AchievementText);
            MapDataBase.StageData maze = MapDataBase.Instance.GetStageData("6");
            // A maze stage carries no levels.
            Assert.True(maze.isMaze && !maze.hasLevel);
            Assert.True(MapDataBase.Instance.GetStageData("4").isBranch);
            Assert.Equal("9", MapDataBase.Instance.GetMapData("2").BossStage.ID);
        }
    }
}
