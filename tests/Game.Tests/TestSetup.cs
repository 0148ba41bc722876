// Test helpers: one engine for all tests, so they run one at a time, each from a fresh start.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class TestSetup
    {
        static StandInServer s_server;

        /// <summary>A clean engine and an empty PlayerPrefs file of the test's own; the log is returned.</summary>
        public static StringWriter Fresh()
        {
            string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
            Environment.SetEnvironmentVariable("HTTP_PROXY", null);
            PlayerPrefs.Reload();
            Engine.Reset();
            Common.AuthSerial = 0; // no session left by an earlier test's login screen
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            return log;
        }

        /// <summary>A fresh start with the game-server stand-in on a free port serving the sample
        /// state (changed by edit first, if given), also as the HTTP proxy.</summary>
        public static StringWriter WithServer(Action<JsonData> edit = null)
        {
            StringWriter log = Fresh();
            if (s_server != null)
            {
                s_server.Stop();
            }
            JsonData state = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "state.sample.json")));
            if (edit != null)
            {
                edit(state);
            }
            string file = Path.Combine(Path.GetTempPath(), "state-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, state.ToJson());
            int port = FreePort();
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
            Environment.SetEnvironmentVariable("GAME_CHAT_PORT", FreePort().ToString());
            s_server = StandInServer.Start(port, file);
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
            return log;
        }

        /// <summary>WithServer, then the device logged in through the passport and the game
        /// server, and the user info loaded.</summary>
        public static StringWriter LoggedIn(Action<JsonData> edit = null)
        {
            StringWriter log = WithServer(edit);
            Ifree.CallbackData login = null;
            Ifree.PassPort.LoginByUdid(cb => login = cb);
            Engine.Settle();
            UserPassportData.writePassPort(login.data["returnObjs"].ToJson());
            GameServerLogin.Login(res => { });
            Engine.Settle();
            UserData.Instance.Clear();
            UserData.Instance.RequestUserInfo();
            Engine.Settle();
            return log;
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
