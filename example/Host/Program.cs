// The start: does Unity's part for the game's scripts. It loads the first scene, runs the frame
// loop, prints the log, and reads one command a line from standard input:
//   show | tap <object path> [message] | type <object path> <text> | drag <object path> <dx> <dy> |
//   open <view path> | wait <seconds> | quit
// An object path that holds spaces is written in double quotes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GameHost
{
    /// <summary>Loads the first scene: its objects, the receiver of the platform SDK's messages
    /// and "logo", whose LogoScene starts everything; then lets it settle.</summary>
    public static void Start()
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        foreach (string name in new string[] { "ArcInterface", "logo" })
        {
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name));
            go.name = name;
        }
        Engine.Settle();
    }

    /// <summary>Runs one command, then frames until the screen settles; false on quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // The command, the object path (in double quotes, or up to the next space) and the rest.
        Match match = Regex.Match(line, "^\\s*(\\S+)(?:\\s+\"([^\"]*)\"|\\s+(\\S+))?(?:\\s+(.*\\S))?");
        string[] words = match.Groups.Cast<Group>().Skip(1).Where(g => g.Success).Select(g => g.Value).ToArray();
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "show":
                output.Write(Show());
                break;
            case "tap":
                Tap(words, output);
                break;
            case "type":
                Type(words, output);
                break;
            case "drag":
                Drag(words, output);
                break;
            case "open":
                UISystem.Instance.CreateLayer(words[1]);
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "quit":
                PlayerPrefs.Save();
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        Engine.Settle();
        return true;
    }

    static GameObject Target(string[] words, TextWriter output)
    {
        GameObject go = words.Length > 1 ? Find(words[1]) : null;
        if (go == null)
        {
            output.WriteLine("no active object at " + (words.Length > 1 ? words[1] : "(none)"));
        }
        return go;
    }

    /// <summary>GameObject.Find, where a part "name#n" of the path is the n-th active child of
    /// that name (as `show` numbers siblings that share a name).</summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        GameObject go = GameObject.Find(parts[0]);
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            string[] name = parts[i].Split('#');
            int n = name.Length > 1 ? int.Parse(name[1]) : 1;
            GameObject found = null;
            foreach (Transform child in go.transform)
            {
                if (child.name == name[0] && child.gameObject.activeSelf && --n == 0)
                {
                    found = child.gameObject;
                    break;
                }
            }
            go = found;
        }
        return go;
    }

    /// <summary>A tap reaches an object only where its collider, if it has one, is enabled.</summary>
    static void Tap(string[] words, TextWriter output)
    {
        GameObject go = Target(words, output);
        if (go == null)
        {
            return;
        }
        if (!UISystem.Instance.ControlEnabled)
        {
            output.WriteLine("tap ignored: the controls are locked");
            return;
        }
        if (go.collider != null && !go.collider.enabled)
        {
            output.WriteLine("tap ignored: the collider of " + words[1] + " is disabled");
            return;
        }
        go.SendMessage(words.Length > 2 ? words[2] : "OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    static void Type(string[] words, TextWriter output)
    {
        GameObject go = Target(words, output);
        UIInput input = go != null ? go.GetComponent<UIInput>() : null;
        if (input == null)
        {
            output.WriteLine("no UIInput there");
            return;
        }
        input.text = words.Length > 2 ? words[2] : "";
    }

    /// <summary>A drag of the UIDraggablePanel there by (dx, dy); the frames after it let it settle.</summary>
    static void Drag(string[] words, TextWriter output)
    {
        GameObject go = Target(words, output);
        UIDraggablePanel panel = go != null ? go.GetComponent<UIDraggablePanel>() : null;
        if (panel == null)
        {
            output.WriteLine("no UIDraggablePanel there");
            return;
        }
        string[] d = words[2].Split(' ');
        panel.MoveRelative(new Vector3(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture), 0f));
    }

    /// <summary>The screen: the tree of active objects with each label's and input's text and each
    /// sprite's name.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.transform.parent == null)
            {
                Show(go.transform, 0, sb);
            }
        }
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        sb.Append(' ', depth * 2).Append(t.name);
        if (t.parent != null)
        {
            int same = 0;
            foreach (Transform sibling in t.parent)
            {
                same += sibling.name == t.name && sibling.gameObject.activeSelf ? 1 : 0;
                if (sibling == t)
                {
                    break;
                }
            }
            if (same > 1)
            {
                sb.Append('#').Append(same);
            }
        }
        UILabel label = t.GetComponent<UILabel>();
        UIInput input = t.GetComponent<UIInput>();
        UISprite sprite = t.GetComponent<UISprite>();
        if (input != null)
        {
            sb.Append(" [input \"").Append(input.text).Append("\"]");
        }
        else if (label != null)
        {
            sb.Append(" \"").Append(label.text).Append('"');
        }
        if (sprite != null)
        {
            sb.Append(" [sprite ").Append(sprite.spriteName).Append(']');
        }
        UITexture texture = t.GetComponent<UITexture>();
        if (texture != null && texture.mainTexture != null)
        {
            sb.Append(" [texture ").Append(texture.mainTexture.name).Append(']');
        }
        sb.AppendLine();
        foreach (Transform child in t)
        {
            Show(child, depth + 1, sb);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        // The game-server stand-in runs in this process unless GAME_SERVER_STANDIN=0; the game's
        // requests to other machines then go to it as the HTTP proxy, unless HTTP_PROXY says else.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_STANDIN") != "0")
        {
            int port = GameServerStandIn.StandInServer.StartFromSettings().Port;
            if (Environment.GetEnvironmentVariable("HTTP_PROXY") == null)
            {
                Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
            }
        }
        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!GameHost.Execute(line, Console.Out))
            {
                return;
            }
        }
        PlayerPrefs.Save();
    }
}
