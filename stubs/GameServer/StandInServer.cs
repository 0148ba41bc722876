// The game-server stand-in (plain, not a rebuilt server): a small HTTP/1.1 server on 127.0.0.1 that
// answers the client's "<file>.php?do=<Action>" requests with the entry of that endpoint in a state
// JSON file, in the reply format that the client's Response reads:
//   {"Status":1,"Data":<the entry's Data>,<the entry's other keys>,"Time":<unix seconds>}
//   {"Status":0,"ErrorType":"<the entry's ErrorType>","Message":"<the entry's Error>","Time":...}
// (an endpoint with no entry answers Status 0, ErrorType "unknown"). The state file is read again on
// each request, so it can be edited while the server runs. Besides that it keeps its players: a
// login gets a fresh AuthSerial (the client sends it back with every request), a player who has set
// a nickname logs in with isSetNick 0 and finds that name in GetUserinfo, and an empty nickname is
// refused; the decks a player saves (card.php?do=SetCardGroup, GroupId 0 making a new one, its cards
// and runes taken from the state's GetUserCards and GetUserRunes) and the deck slots bought are kept
// and answered in the card-group replies; the players are kept in "<state file name>.players.json"
// beside the state file. A ticket with an empty title or text and a player search with an empty
// nickname are refused; a search answers the entries whose NickName holds the text. A legion with an
// empty name is refused.
// Requests that reach it as an HTTP proxy (HTTP_PROXY pointing here) get the reCAPTCHA v1 challenge
// script with a fresh token; any other picture (captcha image, ad, banner) is a blank PNG; CONNECT
// (https) is refused. The chat port accepts connections and discards what they send.
// Settings: GAME_SERVER_PORT (8090), GAME_SERVER_STATE (state.sample.json beside the program),
// GAME_CHAT_PORT (the port + 1).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
    public class StandInServer
    {
        /// <summary>A 1x1 transparent PNG.</summary>
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        readonly TcpListener m_http;
        readonly TcpListener m_chat;
        readonly string m_stateFile;
        readonly string m_playersFile;
        readonly JsonObject m_players;
        readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>();
        readonly object m_lock = new object();
        volatile bool m_stopped;

        public int Port
        {
            get { return ((IPEndPoint)m_http.LocalEndpoint).Port; }
        }

        StandInServer(int port, int chatPort, string stateFile)
        {
            m_stateFile = Path.GetFullPath(stateFile);
            m_playersFile = Path.Combine(Path.GetDirectoryName(m_stateFile), Path.GetFileNameWithoutExtension(m_stateFile) + ".players.json");
            m_players = File.Exists(m_playersFile) ? (JsonObject)JsonNode.Parse(File.ReadAllText(m_playersFile)) : new JsonObject();
            m_http = new TcpListener(IPAddress.Loopback, port);
            m_http.Start();
            try
            {
                m_chat = new TcpListener(IPAddress.Loopback, chatPort);
                m_chat.Start();
            }
            catch (SocketException e)
            {
                m_chat = null;
                Console.WriteLine("[GameServer] no chat port " + chatPort + ": " + e.Message);
            }
        }

        /// <summary>Starts listening on background threads and returns at once.</summary>
        public static StandInServer Start(int port, string stateFile)
        {
            int chatPort;
            if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_CHAT_PORT"), out chatPort))
            {
                chatPort = port + 1;
            }
            StandInServer server = new StandInServer(port, chatPort, stateFile);
            server.Listen(server.m_http, server.Serve);
            if (server.m_chat != null)
            {
                server.Listen(server.m_chat, Discard);
            }
            Console.WriteLine("[GameServer] listening on 127.0.0.1:" + server.Port + " (chat " + chatPort + "), state " + server.m_stateFile);
            return server;
        }

        /// <summary>Starts it from the settings GAME_SERVER_PORT and GAME_SERVER_STATE.</summary>
        public static StandInServer StartFromSettings()
        {
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port))
            {
                port = 8090;
            }
            string state = Environment.GetEnvironmentVariable("GAME_SERVER_STATE");
            return Start(port, string.IsNullOrEmpty(state) ? Path.Combine(AppContext.BaseDirectory, "state.sample.json") : state);
        }

        public void Stop()
        {
            m_stopped = true;
            m_http.Stop();
            if (m_chat != null)
            {
                m_chat.Stop();
            }
        }

        void Listen(TcpListener listener, Action<NetworkStream> handle)
        {
            Thread thread = new Thread(() =>
            {
                while (!m_stopped)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        using (client)
                        {
                            try
                            {
                                handle(client.GetStream());
                            }
                            catch (IOException)
                            {
                            }
                        }
                    });
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        static void Discard(NetworkStream stream)
        {
            byte[] buffer = new byte[1024];
            while (stream.Read(buffer, 0, buffer.Length) > 0)
            {
            }
        }

        /// <summary>One request, one answer, then the connection closes.</summary>
        void Serve(NetworkStream stream)
        {
            stream.ReadTimeout = 10000;
            string[] head = ReadHead(stream).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string[] line = head[0].Split(' ');
            if (line.Length < 2)
            {
                return;
            }
            int length = 0;
            foreach (string header in head)
            {
                if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    length = int.Parse(header.Substring(15).Trim());
                }
            }
            byte[] body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0)
                {
                    return;
                }
                read += n;
            }
            if (line[0] == "CONNECT")
            {
                Write(stream, "405 Method Not Allowed", "text/plain", Encoding.UTF8.GetBytes("https is not served here"));
                return;
            }
            string target = line[1];
            if (target.StartsWith("http://") || target.StartsWith("https://"))
            {
                target = new Uri(target).PathAndQuery;
            }
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            Dictionary<string, string> fields = new Dictionary<string, string>();
            Parse(q < 0 ? "" : target.Substring(q + 1), fields);
            Parse(Encoding.UTF8.GetString(body), fields);
            if (path.EndsWith(".php"))
            {
                string endpoint = path.TrimStart('/') + "?do=" + Field(fields, "do");
                StringBuilder log = new StringBuilder("[GameServer] ").Append(endpoint);
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (f.Key != "do")
                    {
                        log.Append(' ').Append(f.Key).Append('=').Append(f.Value);
                    }
                }
                Console.WriteLine(log.ToString());
                Write(stream, "200 OK", "application/json", Encoding.UTF8.GetBytes(Answer(endpoint, fields)));
            }
            else if (path.EndsWith("/recaptcha/api/challenge"))
            {
                string challenge = "03A" + Convert.ToBase64String(RandomNumberGenerator.GetBytes(30)).Replace('+', '-').Replace('/', '_');
                Console.WriteLine("[GameServer] captcha challenge " + challenge);
                string script = "var RecaptchaState = {\n    site : '" + Field(fields, "k") + "',\n    rtl : false,\n    challenge : '" + challenge
                    + "',\n    is_incorrect : false,\n    programming_error : '',\n    error_message : '',\n    server : 'http://www.google.com/recaptcha/api/',\n    timeout : 1800\n};\n";
                Write(stream, "200 OK", "text/javascript", Encoding.UTF8.GetBytes(script));
            }
            else if (line[0] == "GET")
            {
                Console.WriteLine("[GameServer] picture " + line[1]);
                Write(stream, "200 OK", "image/png", BlankPng);
            }
            else
            {
                Write(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        static string ReadHead(NetworkStream stream)
        {
            MemoryStream head = new MemoryStream();
            int matched = 0;
            while (matched < 4)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    break;
                }
                head.WriteByte((byte)b);
                matched = b == (matched % 2 == 0 ? '\r' : '\n') ? matched + 1 : (b == '\r' ? 1 : 0);
            }
            return Encoding.UTF8.GetString(head.ToArray());
        }

        static void Parse(string text, Dictionary<string, string> fields)
        {
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                fields[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
        }

        static string Field(Dictionary<string, string> fields, string key)
        {
            string value;
            return fields.TryGetValue(key, out value) ? value : "";
        }

        static void Write(NetworkStream stream, string status, string type, byte[] body)
        {
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }

        static string Text(JsonNode node)
        {
            string s;
            if (node == null)
            {
                return "";
            }
            return node is JsonValue && node.AsValue().TryGetValue(out s) ? s : node.ToJsonString();
        }

        /// <summary>The reply to an endpoint: its entry in the state file, as a success or as its error.</summary>
        string Answer(string endpoint, Dictionary<string, string> fields)
        {
            lock (m_lock)
            {
                JsonObject state = File.Exists(m_stateFile) ? JsonNode.Parse(File.ReadAllText(m_stateFile)) as JsonObject : null;
                JsonObject entry = state != null ? state[endpoint] as JsonObject : null;
                JsonObject reply = new JsonObject();
                if (entry == null)
                {
                    Fail(reply, "unknown", "no entry for " + endpoint);
                }
                else if (entry.ContainsKey("Error"))
                {
                    Fail(reply, Text(entry["ErrorType"]), Text(entry["Error"]));
                }
                else
                {
                    reply["Status"] = 1;
                    reply["Data"] = entry["Data"] != null ? entry["Data"].DeepClone() : new JsonObject();
                    foreach (KeyValuePair<string, JsonNode> pair in entry)
                    {
                        if (pair.Key != "Data")
                        {
                            reply[pair.Key] = pair.Value != null ? pair.Value.DeepClone() : null;
                        }
                    }
                    Player(endpoint, fields, reply, state);
                }
                reply["Time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                return reply.ToJsonString();
            }
        }

        /// <summary>What the server keeps of its players: the session of a login, the nickname set, the decks.</summary>
        void Player(string endpoint, Dictionary<string, string> fields, JsonObject reply, JsonObject state)
        {
            JsonObject data = reply["Data"] as JsonObject;
            string uid;
            m_sessions.TryGetValue(Field(fields, "AuthSerial"), out uid);
            if (endpoint == "user.php?do=Login" && data != null)
            {
                uid = Field(fields, "Uid");
                long serial = Random.Shared.NextInt64(100000000, 999999999);
                m_sessions[serial.ToString()] = uid;
                data["Uid"] = uid;
                data["AuthSerial"] = serial;
                if (m_players[uid]?["NickName"] != null)
                {
                    data["isSetNick"] = 0;
                }
            }
            else if (endpoint == "user.php?do=EditNickName")
            {
                string nick = Field(fields, "NickName").Trim();
                if (nick.Length == 0)
                {
                    Fail(reply, "1", "the nickname is empty");
                }
                else if (uid != null)
                {
                    Kept(m_players, uid)["NickName"] = nick;
                    Kept(m_players, uid)["Sex"] = Field(fields, "Sex");
                    File.WriteAllText(m_playersFile, m_players.ToJsonString());
                }
            }
            else if (endpoint == "card.php?do=SetCardGroup" && data != null && uid != null)
            {
                JsonObject groups = Kept(Kept(m_players, uid), "Groups");
                string id = Field(fields, "GroupId");
                if (id == "0")
                {
                    int last = 0;
                    foreach (JsonNode group in (JsonArray)state["card.php?do=GetNewCardGroup"]["Data"]["Groups"])
                    {
                        last = Math.Max(last, int.Parse(Text(group["GroupId"])));
                    }
                    foreach (KeyValuePair<string, JsonNode> group in groups)
                    {
                        last = Math.Max(last, int.Parse(group.Key));
                    }
                    id = (last + 1).ToString();
                }
                groups[id] = new JsonObject { ["Cards"] = Field(fields, "Cards"), ["Runes"] = Field(fields, "Runes") };
                data["GroupId"] = id;
                File.WriteAllText(m_playersFile, m_players.ToJsonString());
            }
            else if (endpoint == "card.php?do=BuyCardGroup" && uid != null)
            {
                Kept(m_players, uid)["RmbGroupNum"] = (int)(m_players[uid]["RmbGroupNum"] ?? 0) + 1;
                File.WriteAllText(m_playersFile, m_players.ToJsonString());
            }
            else if ((endpoint == "card.php?do=GetNewCardGroup" || endpoint == "card.php?do=GetCardGroup") && data != null && uid != null && m_players[uid] != null)
            {
                data["RmbGroupNum"] = (int)(data["RmbGroupNum"] ?? 0) + (int)(m_players[uid]["RmbGroupNum"] ?? 0);
                JsonArray list = (JsonArray)data["Groups"];
                foreach (KeyValuePair<string, JsonNode> saved in m_players[uid]["Groups"] as JsonObject ?? new JsonObject())
                {
                    int at = 0;
                    while (at < list.Count && Text(list[at]["GroupId"]) != saved.Key)
                    {
                        at++;
                    }
                    if (at < list.Count)
                    {
                        list.RemoveAt(at);
                    }
                    list.Insert(at, new JsonObject { ["GroupId"] = saved.Key,
                        ["UserCardInfo"] = Items(state, "card.php?do=GetUserCards", "Cards", "UserCardId", Text(saved.Value["Cards"])),
                        ["UserRuneInfo"] = Items(state, "rune.php?do=GetUserRunes", "Runes", "UserRuneId", Text(saved.Value["Runes"])) });
                }
            }
            else if (endpoint == "ticket.php?do=SetTicket" && (Field(fields, "Title").Trim().Length == 0 || Field(fields, "Content").Trim().Length == 0))
            {
                Fail(reply, "1", "the title or the text is empty");
            }
            else if (endpoint == "friend.php?do=Search" && data != null)
            {
                string nick = Field(fields, "NickName").Trim();
                JsonArray found = data["Friends"] as JsonArray;
                if (nick.Length == 0)
                {
                    Fail(reply, "1", "the nickname is empty");
                }
                else if (found != null)
                {
                    for (int i = found.Count - 1; i >= 0; i--)
                    {
                        if (Text(found[i]["NickName"]).IndexOf(nick, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            found.RemoveAt(i);
                        }
                    }
                }
            }
            else if (endpoint == "legion.php?do=Create" && Field(fields, "Name").Trim().Length == 0)
            {
                Fail(reply, "1", "the legion name is empty");
            }
            else if (endpoint == "user.php?do=GetUserinfo" && data != null && uid != null)
            {
                data["Uid"] = uid;
                JsonObject player = m_players[uid] as JsonObject;
                if (player?["NickName"] != null)
                {
                    data["NickName"] = Text(player["NickName"]);
                    data["Sex"] = Text(player["Sex"]) == "1" ? 1 : 0;
                }
            }
        }

        /// <summary>The object kept under that key (made when there is none).</summary>
        static JsonObject Kept(JsonObject parent, string key)
        {
            if (!(parent[key] is JsonObject))
            {
                parent[key] = new JsonObject();
            }
            return (JsonObject)parent[key];
        }

        /// <summary>The items of that list in the state whose key is one of the ids ("A_B_C"), in the ids' order.</summary>
        static JsonArray Items(JsonObject state, string endpoint, string list, string key, string ids)
        {
            JsonArray items = new JsonArray();
            foreach (string id in ids.Split('_', StringSplitOptions.RemoveEmptyEntries))
            {
                foreach (JsonNode item in (JsonArray)state[endpoint]["Data"][list])
                {
                    if (Text(item[key]) == id)
                    {
                        items.Add(item.DeepClone());
                        break;
                    }
                }
            }
            return items;
        }

        /// <summary>Turns the reply into an error (a refused request has ErrorType 1).</summary>
        static void Fail(JsonObject reply, string errorType, string message)
        {
            reply.Remove("Data");
            reply["Status"] = 0;
            reply["ErrorType"] = errorType;
            reply["Message"] = message;
        }
    }

    public static class Program
    {
        public static void Main()
        {
            StandInServer.StartFromSettings();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
