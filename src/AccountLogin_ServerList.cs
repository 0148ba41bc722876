using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 说明：账号登录选服界面控制器
/// </summary>
public class AccountLogin_ServerList : MonoBehaviour {
	/// <summary>
	/// 说明：服务器元素
	/// </summary>
	public GameObject m_objServerElement;
	/// <summary>
	/// 说明：表格
	/// </summary>
	public UIGrid m_objGrids;
	/// <summary>
	/// 说明：选择的服务器id
	/// </summary>
	private string m_strSelectID = string.Empty;
	
	/// <summary>
	/// 说明：资源加载调用函数
	/// </summary>
	/// <param name="op">加载操作表</param>
	private void OnLoad(UISystem.LoadOperation op)
	{
	}
	
	
	/// <summary>
	/// 说明：清空现有服务器
	/// </summary>
	public void ClearServer()
	{
	}
	
	/// <summary>
	/// 说明：选择指定的服务器
	/// </summary>
	/// <param name="id">服务器id</param>
	public void SetSelect(string id)
	{
		// Stored only; rows read it when Init builds them, so it must be set before Init.
		m_strSelectID = id;
	}
	
	/// <summary>
	/// 说明：初始化
	/// </summary>
	/// <param name="gameServers">所有游戏服信息</param>
	public void Init(List<GameServer> gameServers)
	{
		//清空以前
		for (int i = 0; i < m_objGrids.transform.GetChildCount(); i++)
		{
			// Destroy is deferred to frame end, so children are also detached below to leave the
			// grid empty at once.
			Object.Destroy(m_objGrids.transform.GetChild(i).gameObject);
		}
		// Without detaching, the doomed rows would still count when the grid repositions this
		// frame.
		m_objGrids.transform.DetachChildren();
		
		//添加现有游戏服
		for (int i = 0; gameServers != null && i < gameServers.Count; i++)
		{
			AddServer(i, gameServers[i].gsId, gameServers[i].gsName);
		}
		
		// Asks the grid to lay out the new rows on its next update.
		m_objGrids.repositionNow = true;
	}
	
	/// <summary>
	/// 说明：添加服务器
	/// </summary>
	/// <param name="index">序号</param>
	/// <param name="id">服务器id</param>
	/// <param name="name">服务器名称</param>
	public void AddServer(int index, string id, string name)
	{
		// Scale and position are reset because reparenting keeps world values and would distort
		// the row.
		GameObject pElement = Instantiate(m_objServerElement) as GameObject;
		pElement.transform.parent = m_objGrids.transform;
		pElement.transform.localPosition = Vector3.zero;
		pElement.transform.localScale = Vector3.one;
		pElement.name = "ServerElement_" + index.ToString();
		LoginServerElement pServerElement = pElement.GetComponent<LoginServerElement>();
		// Highlighted only when its id equals the id given to SetSelect before Init.
		pServerElement.setServer(index, id, name, id.Equals(m_strSelectID));
	}
	
	/// <summary>
	/// 说明：服务器元素被点击
	/// </summary>
	/// <param name="id">服务器id</param>
	void OnClickServerElement(string id)
	{
		m_strSelectID = id;
		//发送服务器元素被选择的消息
		BroadcastMessage("OnSelectServer", m_strSelectID, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// 说明：点击确定
	/// </summary>
	void OnClickOk()
	{
		//界面退出
		GameObject pLayer = UISystem.Instance.Backward(this.gameObject);
		// Backward is expected to return the register layer; another layer has no
		// AccountLogin_Register and the next line throws.
		AccountLogin_Register pUI = pLayer.GetComponent<AccountLogin_Register>();
		pUI.SetSelect(m_strSelectID);
	}
	
	/// <summary>
	/// 说明：返回
	/// </summary>
	void OnReturn()
	{
		//界面退出
		UISystem.Instance.Backward(this.gameObject);
	}
}
