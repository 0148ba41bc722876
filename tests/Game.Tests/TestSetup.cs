// Test helpers: one engine for all tests, so they run one at a time, each from a fresh start.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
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
        static string s_stateFile;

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
            string file = s_stateFile = Path.Combine(Path.GetTempPath(), "state-" + Guid.NewGuid().ToString("N") + ".json");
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
            Assert.NotNull(GameClient.Instance); // the application root, which the logo scene starts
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

        /// <summary>Changes the state of the running server stand-in (it reads its file at each request).</summary>
        public static void EditState(Action<JsonData> edit)
        {
            JsonData state = JsonMapper.ToObject(File.ReadAllText(s_stateFile));
            edit(state);
            File.WriteAllText(s_stateFile, state.ToJson());
        }

        /// <summary>Makes the server stand-in refuse that endpoint (Status 0 with this error).</summary>
        public static void Fail(JsonData state, string endpoint, string error = "refused", string type = "1")
        {
            state[endpoint] = JsonMapper.ToObject("{\"Error\":\"" + error + "\",\"ErrorType\":\"" + type + "\"}");
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static GameObject Find(string path)
        {
            return GameObject.Find(path);
        }

        /// <summary>The text of the label at that path.</summary>
        public static string Text(string path)
        {
            return Find(path).GetComponent<UILabel>().text;
        }

        public static string Sprite(string path)
        {
            return Find(path).GetComponent<UISprite>().spriteName;
        }

        /// <summary>Sends the message (as its UIButtonMessage would) and lets the frames run.</summary>
        public static void Tap(string path, string message = "OnClick", object value = null)
        {
            Find(path).SendMessage(message, value);
            Engine.Settle();
        }

        /// <summary>Opens the view as the top layer and lets the frames run.</summary>
        public static GameObject Open(string view)
        {
            GameObject layer = UISystem.Instance.CreateLayer(view);
            Engine.Settle();
            return layer;
        }

        /// <summary>A string of the string table, $0 $1 ... filled.</summary>
        public static string Say(string id, params string[] args)
        {
            return Common.FillString(LanguageSystem.Instance.IDTable.GetUIString(id), args);
        }

        /// <summary>The text of the info box on top, which is then closed by a tap (or, tap false,
        /// destroyed without its callback); null when none is open.</summary>
        public static string TakeInfoBox(bool tap = true)
        {
            GameObject box = Find("UIRoot/Alpha_MsgBox(Clone)");
            if (box == null)
            {
                return null;
            }
            string text = box.transform.Find("info").GetComponent<UILabel>().text;
            if (tap)
            {
                box.SendMessage("OnClick");
            }
            else
            {
                UISystem.Instance.DestroyMessageBox(box);
            }
            Engine.Settle();
            return text;
        }

        /// <summary>Confirms the agree/cancel box on top.</summary>
        public static void Agree()
        {
            Tap("UIRoot/Agree_Cancel_MsgBox(Clone)", "OnSureButton");
        }

        /// <summary>How many times the text stands in the log.</summary>
        public static int Count(StringWriter log, string part)
        {
            return Regex.Matches(log.ToString(), Regex.Escape(part)).Count;
        }
    }
}
