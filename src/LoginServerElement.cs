using UnityEngine;

/// <summary>
/// 说明：账号登录界面服务器元素控制器
/// </summary>
public class LoginServerElement : MonoBehaviour {
	/// <summary>
	/// 说明：背景
	/// </summary>
	public UISprite m_sprBackground;
	/// <summary>
	/// 说明：服务器名称文本
	/// </summary>
	public UILabel m_labelServerName;
	/// <summary>
	/// 说明：是否被选择
	/// </summary>
	bool m_bIsSelect = false;
	/// <summary>
	/// 说明：序号
	/// </summary>
	int m_n32Index = -1;
	/// <summary>
	/// 说明：id
	/// </summary>
	string m_strID = string.Empty;
	
	/// <summary>
	/// 说明：设置服务器
	/// </summary>
	/// <param name="index">序号</param>
	/// <param name="id">服务器id</param>
	/// <param name="name">服务器名称</param>
	/// <param name="isSelect">是否被选择</param>
	public void setServer(int index, string id, string name, bool isSelect)
	{
		// Fields are set before selection since OnSelectServer compares against m_strID.
		m_n32Index = index;
		m_strID = id;
		m_labelServerName.text = name;
		
		//判断是否被被选择
		if (isSelect)
		{
			//被选择处理
			OnSelectServer(m_strID);
		}
	}
	
	/// <summary>
	/// 说明：点击
	/// </summary>
	void OnClick()
	{
		//如果不是被选择则发送消息
		if (!m_bIsSelect)
		{
			// Already selected rows send nothing; RequireReceiver logs an error when no parent
			// handles it.
			SendMessageUpwards("OnClickServerElement", m_strID, SendMessageOptions.RequireReceiver);
		}
	}
	
	/// <summary>
	/// 说明：选择服务器
	/// </summary>
	/// <param name="id">服务器id</param>
	void OnSelectServer(string id)
	{
		// Called both directly by setServer and through the list's BroadcastMessage.
		Debug.Log("hhhhhhhhhhhhhhhhhhhhhhhhh");
		//判断是否为被选择的服务器
		if (id.Equals(m_strID))
		{
			//设置状态
			m_bIsSelect = true;
			//变更颜色
			m_sprBackground.spriteName = "huangse";
		}
		else
		{
			//设置状态
			m_bIsSelect = false;
			//恢复颜色
			m_sprBackground.spriteName = "lanse";
		}
	}
}
