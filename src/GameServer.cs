/*
 * Wraps one server entry from the passport's GAME_SERVER list. It keeps the raw JsonData and reads
 * each field as a string again on every access.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 说明：游戏服结构体
/// </summary>
public class GameServer
{ 

    /// <summary>
    /// 数据(gsChatIp,gsChatPort,gsCreateDate,gsDesc,gsId,gsIp,gsName,gsPlatform,gsPort,gsServiceType,gsServiceUrl,gsState,serverNumber,userCount)
    /// </summary>
    public JsonData m_pobjData;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="data"></param>
    public GameServer(JsonData data)
    {
        // Only the reference is stored, because JsonData is a class, so later changes to the
        // parsed entry show through the getters.
        m_pobjData = data;
    }

    /// <summary>
    /// Each getter indexes the stored object by key, so a key absent from the entry makes the
    /// getter fail rather than return a default.
    /// </summary>
    public string gsChatIp
    {
        get{ return m_pobjData["gsChatIp"].ToString();}
    }
    public string gsChatPort
    {
        get{ return m_pobjData["gsChatPort"].ToString();}
    }
    public string gsCreateDate
    {
        get{ return m_pobjData["gsCreateDate"].ToString();}
    }
    public string gsDesc
    {
        get{ return m_pobjData["gsDesc"].ToString();}
    }
    /// <summary>
    /// gsId is the value that SetSelect, the invite code match and the server list elements
    /// compare, while gsName is what the labels show.
    /// </summary>
    public string gsId
    {
        get{ return m_pobjData["gsId"].ToString();}
    }
    public string gsIp
    {
        get{ return m_pobjData["gsIp"].ToString();}
    }
    public string gsName
    {
        get{ return m_pobjData["gsName"].ToString();}
    }
    public string gsPlatform
    {
        get{ return m_pobjData["gsPlatform"].ToString();}
    }
    public string gsPort
    {
        get{ return m_pobjData["gsPort"].ToString();}
    }
    public string gsServiceType
    {
        get{ return m_pobjData["gsServiceType"].ToString();}
    }
    public string gsServiceUrl
    {
        get{ return m_pobjData["gsServiceUrl"].ToString();}
    }
    public string gsState
    {
        get{ return m_pobjData["gsState"].ToString();}
    }
    
    public string userCount
    {
        get{ return m_pobjData["userCount"].ToString();}
    }
}
