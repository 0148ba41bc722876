/*
 * Shows one owned rune as a tile in a list, filling its name, property icon, level sprite, stars,
 * selection mark and icon from the user's rune record and the rune database. On a click, the tile
 * proposes the opposite selection to m_OnGUIClickRuneEquip. If that is accepted, it reports the
 * new state upward in a CardLoop.EquipStruct. The click itself is always passed upward and an
 * effect refresh is broadcast. OnGUIUpRuneEquip and OnGUIDownRuneEquip set the selection for the
 * tile whose id matches.
 */
using UnityEngine;
public class UIRuneElement : MonoBehaviour {

	#region UI数据成员集
	public UILabel m_labName;
	public StarNumManager m_StarNumManager;
	public UITexture m_uitexRuneTex;
	public UILabel m_labelLevel;
	public UISprite m_uisprIsSelect;
	public UISprite m_property;
    public UISprite m_Sprite_level0;
	#endregion
	#region 数据集
	private string m_n32ID;
	private int m_n32Index;
	private bool m_bIsSelect;

	#endregion
	#region 委托
	public OnGUIClickRuneEquip m_OnGUIClickRuneEquip = null;
	public OnGUISeeDetails m_OnGUISeeDetails = null;
	public CardLoop.CardLoopIWrapper m_CardLoopIWrapper = null;
	#endregion
	#region 方法实现
	/// <summary>
	/// A missing rune record is logged and the tile left as it was. A level of 10 or more asks for a
	/// single "num_" sprite named with both digits.
	/// </summary>
	public void setRune(string id, int level, bool isSelect)
	{
		// Runes is searched when it exists, and CardGroup only when Runes is null.
		UserRuneInfo myRuneInfo = null;
		if (UserData.Instance.Runes != null)
		{
			myRuneInfo = UserData.Instance.Runes.GetUserRuneInfo(id);
		}
		else if (UserData.Instance.CardGroup != null)
		{
			myRuneInfo = UserData.Instance.CardGroup.GetUserRuneInfo(id);
		}
		if (myRuneInfo == null)
		{
			DebugLog.LogError("usercardInfo == null---: " + id);
			return;
		}
		RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(myRuneInfo.RuneId);
		// The id is stored before the database check, so an id with a record but no database entry
		// still changes ID while the tile's visuals stay unchanged.
		m_n32ID = id;
		if (runeInfo == null)
		{
			return;
		}
		// The property icon name is "rune" followed by the rune's Property value.
		m_property.spriteName =	"rune" + runeInfo.Property;
		m_labName.text = runeInfo.RuneName;
		m_labelLevel.text = level.ToString();
        m_labelLevel.gameObject.SetActive(false);
        m_Sprite_level0.gameObject.SetActive(true);
        m_Sprite_level0.spriteName = "num_" + level;

		m_StarNumManager.setStarNum(runeInfo.Star);
		m_uisprIsSelect.gameObject.SetActive(isSelect);
		m_bIsSelect = isSelect;
		// The tile must have a parent; the list wrapper is copied only when that parent has a
		// CardLoop.
		CardLoop cardLoop = transform.parent.GetComponent<CardLoop>();
		if (cardLoop != null)
		{
			m_CardLoopIWrapper = cardLoop.m_CardLoopIWrapper;
		}
		//刷新将魂图片
		ResourceSystem.Load(Common.GetRuneIconPath(runeInfo.RuneId), delegate (UnityEngine.Object asset) {

			m_uitexRuneTex.mainTexture =   asset as Texture;
		});
	}

	void OnApplicationPause(bool pause)
	{
		DebugLog.Log("OnApplicationPause = " + pause);
		if (pause)
		{//暂停之前
			return;
		}
	}


	private void setProperty(string property){
		switch(property){
			case "1":
			m_property.spriteName = "rune2";
			break;

			case "2":
			m_property.spriteName = "rune3";
			break;

			case "3":
			m_property.spriteName = "rune4";
			break;

			case "4":
			m_property.spriteName = "rune5";
			break;
		}
	}

	#endregion

	#region 回调函数
	/// <summary>
	/// Only an accepted toggle sends OnEquipElement. OnClickCard and ShowEffect are sent on every
	/// click, and RequireReceiver makes Unity log an error when no parent handles a message.
	/// </summary>
	void OnClick()
	{
		if (m_OnGUIClickRuneEquip != null)
		{
			if (m_OnGUIClickRuneEquip.Invoke(ID, !m_bIsSelect))
			{
				m_bIsSelect = !m_bIsSelect;
				m_uisprIsSelect.gameObject.SetActive(m_bIsSelect);
                CardLoop.EquipStruct es = new CardLoop.EquipStruct();
                es.id = m_n32ID;
                es.equip = m_bIsSelect;
                SendMessageUpwards("OnEquipElement", es, SendMessageOptions.RequireReceiver);
			}

		}
        SendMessageUpwards("OnClickCard",transform, SendMessageOptions.RequireReceiver);
		UISystem.Instance.BroadcastMessage("ShowEffect");
	}
	void OnPress(bool pressed)
	{
		
		// Only the press-down closes the detail view, not the release.
		if (pressed)
		{
			if (m_OnGUISeeDetails != null)
			{
				m_OnGUISeeDetails(false);
			}
		}
	}
	void OnGUIUpRuneEquip(string id)
	{
		if (id.Equals(m_n32ID))
		{
			m_bIsSelect = true;
			m_uisprIsSelect.gameObject.SetActive(m_bIsSelect);
			UISystem.Instance.BroadcastMessage("ShowEffect");
		}
	}

	/// <summary>
	/// Unlike OnGUIUpRuneEquip, this broadcasts the effect refresh for any id, not just a matching
	/// one.
	/// </summary>
	void OnGUIDownRuneEquip(string id)
	{
		DebugLog.Log("aaaaaaaaaaaaaaaaa");
		if (id.Equals(m_n32ID))
		{
			m_bIsSelect = false;
			m_uisprIsSelect.gameObject.SetActive(m_bIsSelect);
			
		}
		UISystem.Instance.BroadcastMessage("ShowEffect");
	}
	#endregion
	public string ID{get{return m_n32ID;}}
	#region 回调委托
	public delegate bool OnGUIClickRuneEquip(string id, bool isEquip);
	public delegate void OnGUISeeDetails(bool bShow);
	#endregion
}
