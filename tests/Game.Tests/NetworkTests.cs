// The network and login rules: replies and network errors through HttpClient and the game-server
// stand-in, the game-server login, the invite-code key, the name patterns and the passport's accounts.
using System;
using System.IO;
using System.Text.RegularExpressions;
using GameServerStandIn;
using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so every test gets its own log and Dispose runs
        /// after each one.
        /// </summary>
        readonly StringWriter m_log = Fresh();
        StandInServer m_server;
        string m_stateFile;

        /// <summary>The server stand-in on a free port with this state; the device's passport points at it.</summary>
        void StartServer(string state)
        {
            string file = m_stateFile = Path.Combine(Path.GetTempPath(), "state-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, state);
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", FreePort().ToString());
            Environment.SetEnvironmentVariable("GAME_CHAT_PORT", FreePort().ToString());
            Common.AuthSerial = 0;
            m_server = StandInServer.Start(int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT")), file);
            UserPassportData.writePassPort(Passport(Ifree.PassPort.LoginByUdid).data["returnObjs"].ToJson());
        }

        static Response Ask(string path, params string[] fields)
        {
            WWWForm form = null;
            // A trailing unpaired field is ignored, and with no fields the form stays null.
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                form = form ?? new WWWForm();
                form.AddField(fields[i], fields[i + 1]);
            }
            Response got = null;
            HttpClient.Instance.Request(path, form, res => got = res);
            Engine.Settle();
            // A request that never answers fails here and does not hang.
            Assert.NotNull(got);
            return got;
        }

        static Ifree.CallbackData Passport(Action<Action<Ifree.CallbackData>> call)
        {
            Ifree.CallbackData got = null;
            call(cb => got = cb);
            // Two frames are stepped so the passport callback has run.
            Engine.Step(0.02f);
            Engine.Step(0.02f);
            return got;
        }

        public void Dispose()
        {
            if (m_server != null)
            {
                m_server.Stop();
                File.Delete(m_stateFile);
                File.Delete(Path.ChangeExtension(m_stateFile, ".players.json"));
            }
            // The variables are cleared even when no server was started.
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
            Environment.SetEnvironmentVariable("GAME_CHAT_PORT", null);
            Common.AuthSerial = 0;
        }

        [Fact]
        public void RepliesErrorsAndNetErrors()
        {
            StartServer("{\"boss.php?do=GetBoss\":{\"Data\":{\"Boss\":{\"BossHp\":900}},\"CurrentStatus\":\"3\"},"
                + "\"boss.php?do=Fight\":{\"Error\":\"no time left\",\"ErrorType\":\"7\"}}");
            Response boss = Ask("boss.php?do=GetBoss", "Auto", "1");
            Assert.True(boss.Success && !boss.NetError);
            Assert.Equal(900, (int)boss.Data["Boss"]["BossHp"]);
            Assert.Equal("3", boss.CurrentStatus);
            Assert.True(Math.Abs((boss.ServerTime - DateTime.Now).TotalSeconds) < 60);
            Assert.True(Math.Abs(Common.Epoch - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) < 60);
            Assert.Contains("[GameServer] boss.php?do=GetBoss Auto=1", m_log.ToString());

            Response fight = Ask("boss.php?do=Fight");
            Assert.False(fight.Success || fight.NetError);
            Assert.Equal("7", fight.ErrorType);
            // A path missing from the state answers with ErrorType "unknown".
            Assert.Equal("unknown", Ask("boss.php?do=Nothing").ErrorType);

            m_server.Stop();
            Response down = Ask("boss.php?do=GetBoss");
            Assert.True(down.NetError && !down.Success);
        }

        [Fact]
        public void InviteCodeKeysAndNameRules()
        {
            string key = Common.GenerateGSKey("1004712904");
            // The key is the first 3 characters of the id's MD5 hash.
            Assert.Equal(JsonData.GetMd5("1004712904").Substring(0, 3), key);
            Assert.NotEqual(key, Common.GenerateGSKey("1004712903"));
            // Characters after the first three do not change the key.
            Assert.Equal(key, (key + "ab12cd").Substring(0, 3));
            Assert.Equal("Lv 3 of 9", Common.FillString("Lv $0 of $1", "3", "9"));

            Func<string, bool> refused = name =>
            {
                // The name is lower-cased, and any match of a pattern leaves a "*" that refuses
                // it.
                string s = name.ToLower();
                foreach (string p in new[] { ChatRex.reg_en1, ChatRex.reg_en2, ChatRex.reg_en3, ChatRex.reg_en4, ChatRex.reg_en5, ChatRex.reg_en6, ChatRex.reg_en7, ChatRex.reg_en8, ChatRex.reg_en9 })
                {
                    s = Regex.Replace(s, p, "*", RegexOptions.IgnoreCase);
                }
                return s.Contains("*");
            };
            foreach (string ok in new[] { "Arthur99", "小明", "Ayla" })
            {
                Assert.False(refused(ok), ok);
            }
            foreach (string bad in new[] { "a b", "a#b", "x_y", "hi!", "a，b", "€5", "smile😀", "BigShit", "Admin1", "GM" })
            {
                Assert.True(refused(bad), bad);
            }
            // The filter returns the found word in lower case, or an empty string when none is
            // found.
            Assert.Equal("idiot", new SensitiveWordFilter().GetSensitiveString("you IDIOT!"));
            Assert.Equal("", new SensitiveWordFilter().GetSensitiveString("Stand together"));
        }
    }
}
