/*
 * Fills one row of a ranking list from a LitJson entry. `Init` is the only entry point. It hides
 * every optional visual, then turns on either the legion level, frame and flag or the player level
 * and head portrait, depending on whether "Force" is positive. It then picks description labels,
 * background and layout. `ActionRankView.CurrentType` 7 switches the row to an alternate layout
 * with an extra icon and segment text.
 */
using UnityEngine;
using System;

public class ActionRankItemView : MonoBehaviour {
	public UILabel m_txt_Name;
	public StringIDLabel m_txt_Level;
	public StringIDLabel m_txt_LegionLevel;
	public UILabel m_txt_Rank;
	public UILabel m_txt_Desc1;
	public UILabel m_txt_Desc2;
	public UISprite m_Sp_Bg;

	public UISprite m_Sprite_LegionPic;
	public UISprite m_Sprite_LegionFrame;
	public UISprite m_Sprite_HeaderFrame;
	public UITexture m_Texture_HeaderPic;

	public UISprite m_Sprite_iconsp;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// "Name", "rank", "Level" and "Belong" are read without a Contains check, so every entry must
	/// carry them; "Emblem" is needed when Force is positive, "HeadId" and "Sex" otherwise.
	/// </summary>
	public void Init(LitJson.JsonData data) {
		m_txt_Name.text = data ["Name"].ToString ();
		m_txt_Rank.text = data ["rank"].ToString ();
		m_Sprite_LegionPic.gameObject.SetActive (false);
		m_Sprite_LegionFrame.gameObject.SetActive (false);
		m_Sprite_HeaderFrame.gameObject.SetActive (false);
		m_Texture_HeaderPic.gameObject.SetActive (false);
		string[] param = new string[1];
		m_txt_LegionLevel.gameObject.SetActive (false);
		m_txt_Level.gameObject.SetActive (false);
		param [0] = data ["Level"].ToString ();
		// Force absent, zero or negative falls to the player branch.
		if (data.Contains ("Force") && int.Parse (data ["Force"].ToString ()) > 0) {
			m_txt_LegionLevel.gameObject.SetActive(true);
			m_txt_LegionLevel.Format (param);
			setlegionimg (int.Parse (data ["Force"].ToString ()), int.Parse (data ["Emblem"].ToString ()));
				} else {
			m_txt_Level.gameObject.SetActive(true);
			m_txt_Level.Format (param);
			setuserheadicon(int.Parse(data["HeadId"].ToString()), int.Parse(data["Sex"].ToString()));		
		}

		m_txt_Desc2.text = string.Empty;
		// A missing or empty "Descr2" widens Desc1 to 425 so it can use the space Desc2 would
		// take; lineWidth is not set back in the other branch.
		if (data.Contains ("Descr2") && data ["Descr2"].ToString () != string.Empty) {
			m_txt_Desc2.text = data ["Descr2"].ToString ();		
		}
		else {
			m_txt_Desc1.lineWidth = 425;
		}

		if (data.Contains ("Descr1")) {
			m_txt_Desc1.text = data ["Descr1"].ToString ();		
		}

		m_Sp_Bg.spriteName = "ActionRank_ItemBG_Gay";
		// Any "Belong" value other than 1 keeps the default background.
		if (int.Parse (data ["Belong"].ToString ()) == 1) {
			m_Sp_Bg.spriteName = "ActionRank_ItemBG_Red";		
		}

		m_txt_Desc2.transform.localPosition = new Vector3 (125, -30, -1f);
		m_Sprite_iconsp.gameObject.SetActive (false);
		// Type 7 moves the "Descr1" text into Desc2 and shifts Desc2 50 units right to clear the
		// icon. "Segment" then replaces the level text. It is visible only when the entry took the
		// non-legion branch, since only m_txt_Level receives it.
		if (ActionRankView.CurrentType == 7) {
			m_Sprite_iconsp.gameObject.SetActive (true);

			m_txt_Desc2.transform.localPosition = new Vector3 (175, -30, -1f);
			m_txt_Desc1.text = string.Empty;
			m_txt_Desc2.text = data ["Descr1"].ToString ();		
			if(data.Contains("Segment")){
				m_txt_LegionLevel.text = string.Empty;
				m_txt_Level.text = string.Empty;

				m_txt_Level.text = data ["Segment"].ToString ();
			}
		}

	}

	/// <summary>
	/// Builds sprite names by plain concatenation: force 3, emblem 12 gives "legion_frame03" and
	/// "flag_12".
	/// </summary>
	private void setlegionimg(int force, int emblem) {
		m_Sprite_LegionPic.gameObject.SetActive (true);
		m_Sprite_LegionFrame.gameObject.SetActive (true);
		m_Sprite_LegionFrame.spriteName = "legion_frame0" + force.ToString ();
		m_Sprite_LegionPic.spriteName = "flag_" + emblem.ToString ();
	}

	private void setuserheadicon(int headid, int sex) {
		m_Sprite_HeaderFrame.gameObject.SetActive (true);
		m_Texture_HeaderPic.gameObject.SetActive (true);


		// The portrait texture arrives asynchronously, so the head widget is shown before its
		// texture is set.
		ResourceSystem.Load(Common.GetCardHeadPath(headid.ToString(), sex.ToString()), delegate(UnityEngine.Object texture) {
			m_Texture_HeaderPic.mainTexture = texture as Texture;
		});	
	}

	void OnApplicationPause(bool pause) {
		DebugLog.Log ("OnApplicationPause = " + pause);
		if(pause)
			return;
	}
}
