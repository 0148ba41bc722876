using System;
using System.Net.Sockets;
using System.Text;
using LitJson;

/// <summary>
/// The chat connection: a TCP connection to the chat address of the game server the player logged
/// into (GS_CHAT_IP and GS_CHAT_PORT of the stored passport). Once connected it sends one line
/// saying who is there, {"Uid":...,"NickName":...}, from the user info cached when ConnectChat is
/// called. Connecting runs in the background; a failure is logged and leaves chat off.
/// </summary>
public class ChatCenter : Singleton<ChatCenter>
{
    TcpClient m_objClient;

    public void ConnectChat()
    {
        Disconnect();
        JsonData passport = UserPassportData.readPassPort();
        int port;
        if (passport == null || passport["GS_CHAT_IP"] == null || passport["GS_CHAT_PORT"] == null
            || !int.TryParse(passport["GS_CHAT_PORT"].ToString(), out port))
        {
            DebugLog.LogWarning("ChatCenter: no chat address in the stored passport");
            return;
        }
        string host = passport["GS_CHAT_IP"].ToString();
        string hello = Hello();
        TcpClient client = new TcpClient();
        m_objClient = client;
        client.ConnectAsync(host, port).ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                DebugLog.LogWarning("ChatCenter: cannot reach chat at " + host + ":" + port);
                Close(client);
                return;
            }
            try
            {
                byte[] line = Encoding.UTF8.GetBytes(hello + "\n");
                client.GetStream().Write(line, 0, line.Length);
                DebugLog.Log("ChatCenter: connected to " + host + ":" + port);
            }
            catch (Exception e)
            {
                // Disconnect closed it meanwhile, or the server dropped it.
                DebugLog.LogWarning("ChatCenter: chat connection lost: " + e.Message);
                Close(client);
            }
        });
    }

    public void Disconnect()
    {
        if (m_objClient != null)
        {
            Close(m_objClient);
            m_objClient = null;
        }
    }

    static void Close(TcpClient client)
    {
        try
        {
            client.Close();
        }
        catch (Exception)
        {
        }
    }

    static string Hello()
    {
        JsonData hello = new JsonData(JsonType.Object);
        UserInfo info = UserData.Instance.Info;
        hello["Uid"] = Field(info, "Uid");
        hello["NickName"] = Field(info, "NickName");
        return hello.ToJson();
    }

    static string Field(UserInfo info, string key)
    {
        return info == null || info.m_pobjData == null ? string.Empty : Common.JsonText(info.m_pobjData, key);
    }
}
