using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class UserDataTests
    {
        /// <summary>A screen open under UISystem that notes the messages it gets.</summary>
        class Listener : MonoBehaviour
        {
            public List<string> Got = new List<string>();
            public Response Last;
            void OnUpdateUserInfo() { Got.Add("OnUpdateUserInfo"); }
            void OnGetUserInfo(Response res) { Got.Add("OnGetUserInfo"); Last = res; }
            void OnGetThieves(Response res) { Got.Add("OnGetThieves"); }
            void OnGetUserNewCardGroup(Response res) { Got.Add("OnGetUserNewCardGroup"); Last = res; }
            void OnGetUserCards(Response res) { Got.Add("OnGetUserCards"); Last = res; }
        }

        static Listener OpenListener()
        {
            GameObject layer = new GameObject("Listener");
            layer.transform.parent = UISystem.Instance.transform;
            return layer.AddComponent<Listener>();
        }

        [Fact]
        public void ProfileChangesReachOpenScreensOncePerChangeAndMissingKeysReadAsZero()
        {
            Fresh();
            Listener screen = OpenListener();
            UserInfo info = new UserInfo(JsonMapper.ToObject("{\"Cash\":300,\"Level\":5}"));
            Assert.Equal(0, info.Regtime);
            Assert.Equal(0, info.MaxMapStageId);

            // Only the first Broadcast sends a message. Repeating it, or setting Cash to the value
            // it already has, sends nothing more.
            info.Broadcast();
            info.Broadcast();
            info.Cash = 300;
            info.Broadcast();
            Assert.Single(screen.Got);
            // A real change marks the profile dirty again, so exactly one more message follows.
            info.Cash = 250;
            Assert.True(info.Dirty);
            info.Broadcast();
            Assert.Equal(new[] { "OnUpdateUserInfo", "OnUpdateUserInfo" }, screen.Got);
        }

        [Fact]
        public void RequestsKeepTheRepliesAndHandThemToTheOpenScreens()
        {
            Fresh();
            UserData.Instance.Clear();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The file name carries the port, so concurrent runs keep separate reply files.
            string state = Path.Combine(Path.GetTempPath(), "userdata-" + port + ".json");
            File.WriteAllText(state, "{\"user.php?do=GetUserinfo\":{\"Data\":{\"Uid\":\"9\",\"NickName\":\"Ayla\",\"Level\":5,\"Cash\":300,\"FreshStep\":{},\"Sex\":0,\"Exp\":0,"
                + "\"DefaultGroupId\":\"1\",\"UserMapStages\":[]}},"
                + "\"user.php?do=GetThieves\":{\"Data\":{\"Thieves\":[{\"HPCurrent\":10,\"FleeTime\":60}]}},"
                + "\"legion.php?do=GetUserLegion\":{\"Data\":{\"LegionId\":\"7\",\"Duty\":1}},"
                + "\"card.php?do=GetNewCardGroup\":{\"Data\":{\"Groups\":[{\"GroupId\":\"1\",\"UserCardInfo\":["
                + "{\"UserCardId\":\"1\",\"CardId\":\"101\",\"Level\":0},{\"UserCardId\":\"2\",\"CardId\":\"201\",\"Level\":2}]}],\"RmbGroupCash\":100}}}");
            PlayerPrefs.SetString("PassPort", "{\"key\":\"k\",\"GS_IP\":\"127.0.0.1\",\"GS_PORT\":\"" + port + "\"}");
            GameServerStandIn.StandInServer server = GameServerStandIn.StandInServer.Start(port, state);
            try
            {
                Listener screen = OpenListener();
                UserData.Instance.RequestUserInfo();
                Engine.Settle();
                Assert.True(screen.Last.Success);
                // One request yields this order: the reply first, then the profile change, then
                // the thieves reply.
                Assert.Equal(new[] { "OnGetUserInfo", "OnUpdateUserInfo", "OnGetThieves" }, screen.Got);
                Assert.Equal(300, UserData.Instance.Info.Cash);
                Assert.Equal(60, UserData.Instance.Thieves.Get(0).FleeTime);
                Assert.Equal(1, UserData.Instance.Legion.Duty);

                // The same profile again: the reply is handed on, but nothing changed to show.
                screen.Got.Clear();
                UserData.Instance.RequestUserInfo();
                Engine.Settle();
                Assert.DoesNotContain("OnUpdateUserInfo", screen.Got);

                UserData.Instance.RequestUserNewCardGroup();
                Engine.Settle();
                Assert.Contains("OnGetUserNewCardGroup", screen.Got);
                CardInfo footman = Singleton<CardDataBase>.Instance.GetCardForID("101");
                CardInfo archer = Singleton<CardDataBase>.Instance.GetCardForID("201");
                // Attack is looked up by card level: card 101 at level 0 gives AttackArray[0], and
                // card 201 at level 2 gives AttackArray[2].
                Assert.Equal(footman.AttackArray[0] + archer.AttackArray[2], UserData.Instance.CardGroup.GetAttack("1"));
                Assert.Equal(new[] { "1", "2" }, UserData.Instance.CardGroup.GetUserCardGroup("1").GetUserCardIDs());

                // No entry for the cards: the screen that asked gets the failure.
                UserData.Instance.RequestUserCards();
                Engine.Settle();
                Assert.False(screen.Last.Success);
                Assert.Null(UserData.Instance.Cards);
            }
            finally
            {
                server.Stop();
                File.Delete(state);
            }
        }
    }
}
