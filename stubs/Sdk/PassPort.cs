// The Ifree passport (sign-in service) stand-in: plain, not a rebuilt service. It keeps the accounts
// registered in it in memory for the run, answers in the next frame, as over the network, and in the
// shapes the screens read: data = {"returnCode":"<code>","returnObjs":{...}}.
// A login's returnObjs: key (a fresh session key), USER_ID, USER_NAME, NEW_ACCOUNT ("Y" when the
// login created the account), and the chosen game server: GS_ID, GS_NAME, GS_DESC, GS_IP, GS_PORT,
// GS_CHAT_IP, GS_CHAT_PORT. The server list points at the settings GAME_SERVER_HOST (127.0.0.1),
// GAME_SERVER_PORT (8090) and GAME_CHAT_PORT (the port + 1): two servers at that address.
// Codes (the string table's passport_<code>): 0 done; 1 empty name or password; 2 wrong password;
// 3 name taken (registering); 4 no such account; 5 no captcha challenge; 60022 empty captcha
// answer; and for the check before registering: 0 the name is registered (the screen shows 90102),
// 90204 it is free, 90405 it is free but this device has already registered an account.
// A captcha is asked for (NEED_CAPTCHA "Y") once this device has registered an account by name in
// this run.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using LitJson;
using UnityEngine;

namespace Ifree
{
    public class CallbackData
    {
        /// <summary>The service was reached (always, here).</summary>
        public bool Success;

        /// <summary>The transport's result code: 0 when the service answered.</summary>
        public int res;

        public JsonData data;
    }

    public static class PassPort
    {
        class Account
        {
            public string Name;
            public string Password;
            public string UserId;
            public string ServerId;
        }

        const string RecommendedServer = "1004712903";

        static readonly Dictionary<string, Account> s_accounts = new Dictionary<string, Account>();
        static bool s_deviceRegistered;

        /// <summary>This machine's device id: a stable hash of the machine and user names.</summary>
        public static string DeviceId
        {
            get { return Hash("device:" + Environment.MachineName + "/" + Environment.UserName).Substring(0, 16); }
        }

        public static void LoginByUdid(Action<CallbackData> cb)
        {
            string name = "device:" + DeviceId;
            bool created = !s_accounts.ContainsKey(name);
            if (created)
            {
                s_accounts[name] = new Account { Name = name, Password = "", UserId = UserId(name), ServerId = RecommendedServer };
            }
            Debug.Log("[PassPort] LoginByUdid " + DeviceId + (created ? " (new account)" : ""));
            Answer(cb, "0", LoginObjs(s_accounts[name], created));
        }

        public static void LoginByUserName(string user, string pwd, Action<CallbackData> cb)
        {
            Account account;
            s_accounts.TryGetValue(user ?? "", out account);
            string code = account == null ? "4" : account.Password != pwd ? "2" : "0";
            Debug.Log("[PassPort] LoginByUserName " + user + ": " + code);
            Answer(cb, code, code == "0" ? LoginObjs(account, false) : null);
        }

        public static void RegistUserName(string user, string pwd, string serverId, string challenge, string captcha, Action<CallbackData> cb)
        {
            string code = "0";
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pwd))
            {
                code = "1";
            }
            else if (s_deviceRegistered && string.IsNullOrEmpty(captcha))
            {
                code = "60022";
            }
            else if (s_accounts.ContainsKey(user))
            {
                code = "3";
            }
            Debug.Log("[PassPort] RegistUserName " + user + " server " + serverId + ": " + code);
            if (code != "0")
            {
                Answer(cb, code, null);
                return;
            }
            Account account = new Account { Name = user, Password = pwd, UserId = UserId(user), ServerId = Server(serverId) != null ? serverId : RecommendedServer };
            s_accounts[user] = account;
            s_deviceRegistered = true;
            Answer(cb, "0", LoginObjs(account, true));
        }

        /// <summary>"0": the name is already registered; "90204": it is free; "90405": it is free but
        /// this device has already registered an account.</summary>
        public static void CheckGameActivatedByUdid(string user, Action<CallbackData> cb)
        {
            string code = s_accounts.ContainsKey(user ?? "") ? "0" : s_deviceRegistered ? "90405" : "90204";
            Debug.Log("[PassPort] CheckGameActivatedByUdid " + user + ": " + code);
            Answer(cb, code, null);
        }

        public static void ForgetPwd(string user, Action<CallbackData> cb)
        {
            string code = string.IsNullOrEmpty(user) ? "1" : s_accounts.ContainsKey(user) ? "0" : "4";
            Debug.Log("[PassPort] ForgetPwd " + user + ": " + (code == "0" ? "a reset mail is sent" : code));
            Answer(cb, code, null);
        }

        public static void GetServerList(Action<CallbackData> cb)
        {
            JsonData objs = new JsonData(JsonType.Object);
            objs["NEED_CAPTCHA"] = s_deviceRegistered ? "Y" : "N";
            objs["GAME_SERVER"] = JsonSerializer.Serialize(new Dictionary<string, object>[] { Server("1004712903"), Server("1004712904") });
            objs["RECOMMENT_SERVER_ID"] = RecommendedServer;
            Debug.Log("[PassPort] GetServerList");
            Answer(cb, "0", objs);
        }

        /// <summary>Any answer to a challenge passes, except an empty one.</summary>
        public static void CheckCaptcha(string challenge, string answer, Action<CallbackData> cb)
        {
            string code = string.IsNullOrEmpty(challenge) ? "5" : string.IsNullOrEmpty(answer) ? "60022" : "0";
            Debug.Log("[PassPort] CheckCaptcha " + answer + ": " + code);
            Answer(cb, code, null);
        }

        /// <summary>A prepaid-card payment, through the payment stand-in: "70001" not paid (or "0"
        /// when a test has set it paid).</summary>
        public static void YiBaoPay(string cardNo, string pwd, string value, string productId, string productName, Action<CallbackData> cb)
        {
            string code = IfreePaymentService.PayAnswer().ToString();
            Debug.Log("[PassPort] YiBaoPay " + productId + " card value " + value + ": " + code);
            Answer(cb, code, null);
        }

        static void Answer(Action<CallbackData> cb, string code, JsonData objs)
        {
            JsonData data = new JsonData(JsonType.Object);
            data["returnCode"] = code;
            if (objs != null)
            {
                data["returnObjs"] = objs;
            }
            CallbackData answer = new CallbackData { Success = true, res = 0, data = data };
            if (s_answers == null)
            {
                GameObject go = new GameObject("PassPort");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_answers = go.AddComponent<Answers>();
            }
            s_answers.m_queue.Enqueue(() => cb(answer));
        }

        static Answers s_answers;

        /// <summary>The service answers in a later frame, as over the network.</summary>
        class Answers : MonoBehaviour
        {
            public readonly Queue<Action> m_queue = new Queue<Action>();

            void Update()
            {
                while (m_queue.Count > 0)
                {
                    m_queue.Dequeue()();
                }
            }
        }

        static JsonData LoginObjs(Account account, bool created)
        {
            Dictionary<string, object> server = Server(account.ServerId);
            JsonData objs = new JsonData(JsonType.Object);
            objs["key"] = Guid.NewGuid().ToString("N");
            objs["USER_ID"] = account.UserId;
            objs["USER_NAME"] = account.Name;
            objs["NEW_ACCOUNT"] = created ? "Y" : "N";
            objs["GS_ID"] = (string)server["gsId"];
            objs["GS_NAME"] = (string)server["gsName"];
            objs["GS_DESC"] = (string)server["gsDesc"];
            objs["GS_IP"] = (string)server["gsIp"];
            objs["GS_PORT"] = (string)server["gsPort"];
            objs["GS_CHAT_IP"] = (string)server["gsChatIp"];
            objs["GS_CHAT_PORT"] = (string)server["gsChatPort"];
            return objs;
        }

        /// <summary>One of the two game servers (null for another id), at the address of the settings.</summary>
        static Dictionary<string, object> Server(string id)
        {
            if (id != "1004712903" && id != "1004712904")
            {
                return null;
            }
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port))
            {
                port = 8090;
            }
            string chatPort = Environment.GetEnvironmentVariable("GAME_CHAT_PORT");
            string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            host = string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
            bool first = id == "1004712903";
            Dictionary<string, object> server = new Dictionary<string, object>();
            server["gsChatIp"] = host;
            server["gsChatPort"] = string.IsNullOrEmpty(chatPort) ? (port + 1).ToString() : chatPort;
            server["gsCreateDate"] = first ? "2014-03-01" : "2014-06-01";
            server["gsDesc"] = first ? "S1 Dawn" : "S2 Dusk";
            server["gsId"] = id;
            server["gsIp"] = host;
            server["gsName"] = first ? "S1 Dawn" : "S2 Dusk";
            server["gsPlatform"] = "android";
            server["gsPort"] = port.ToString();
            server["gsServiceType"] = "1";
            server["gsServiceUrl"] = "http://" + host + ":" + port + "/";
            server["gsState"] = "1";
            server["serverNumber"] = first ? 1 : 2;
            server["userCount"] = 0;
            return server;
        }

        static string UserId(string name)
        {
            return (100000000 + Convert.ToInt64(Hash("user:" + name).Substring(0, 12), 16) % 900000000).ToString();
        }

        static string Hash(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
