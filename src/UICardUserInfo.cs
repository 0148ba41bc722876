/*
 * Fills a player profile panel from UserData.Instance.Info. Its write-only properties push each
 * value into a UI label, sprite or texture. updateUserInfo fills the name, experience, HP, energy,
 * level, server name and head image, and resets UICardMain's shared cost total. updateAck shows
 * the attack and energy of the default card group, or zeros when UICardMain.m_isZero is set. It
 * puts the war group id first in its list when one exists. The Cost property is written by
 * UICardMain, not here.
 */
using System;
using UnityEngine;

public class UICardUserInfo : MonoBehaviour
{
	public UILabel m_uilabHeroName;
	
	public UILabel m_uilabExpNum;
	
	public UISprite m_uisprExpRed;
	
	public UILabel m_uilabHP;
	
	public UILabel m_uilabCost;
	
	public UILabel m_uilabGroupID;
	
	public UILabel m_uilabAck;
	
	public UILabel m_uilabEnergy;

	public StringIDLabel m_stringIDServerName;

	public UILabel m_uilabServerName;
	
	public UILabel m_uilabLevel;
	
	public UITexture m_uitexHeadImg;

	private void Awake()
	{
		// Assigns the server-name caption through the string ID label once, when the component
		// wakes.
		m_stringIDServerName.stringID = "所在服务器";
	}

	public void updateUserInfo()
	{
		UserInfo userInfo = UserData.Instance.Info;
		HeroName = userInfo.NickName;
		// A NextExp of -1 is treated as having no next level: the bar is full and 0 experience
		// remains.
		if (userInfo.NextExp == -1)
		{
            ExpNum = 0;
            ExpVal = 1;
		}
		else
		{
		    // Example: PrevExp 100, Exp 150 and NextExp 300 give 150 remaining and a bar fill of
		    // 50/200 = 0.25.
		    ExpNum = userInfo.NextExp - userInfo.Exp;
		    ExpVal = (float)(userInfo.Exp - userInfo.PrevExp) / (float)(userInfo.NextExp - userInfo.PrevExp);
		}
		
		Hp = userInfo.HP;
		// Resets the shared cost total, but the Cost label is not rewritten here.
		UICardMain.m_nowNum = 0;
		Energy = userInfo.Energy;
		
		Level = userInfo.Level;
		// PassPort is stored in PlayerPrefs as a JSON string. Its GS_DESC entry is cast to string
		// as the server name.
		var passPort = LitJson.JsonMapper.ToObject(PlayerPrefs.GetString("PassPort"));
		ServerName = (string)passPort["GS_DESC"];
        // Sex is passed as index 0 for male and 1 otherwise, then turned into a string for the
        // head image path.
        HeadTexID(userInfo.Avatar, userInfo.isMale ? 0 : 1);
    }
	public void updateAck()
	{
		UserInfo userInfo = UserData.Instance.Info;
		string[] groupIDS = UserData.Instance.CardGroup.GetUserCardGroupIDs();
        // When a war group id other than "0" is present, it is swapped to the front. For example,
        // ids [A, B, W] with war id W become [W, B, A].
        if (UserData.Instance.CardGroup.WarGroupid != "0")
        {
            for (int i = 0; i < groupIDS.Length; i++)
            {
                if (UserData.Instance.CardGroup.WarGroupid == groupIDS[i])
                {
                    string temp = groupIDS[0];
                    groupIDS[0] = groupIDS[i];
                    groupIDS[i] = temp;
                    break;
                }
            }
        }
		
		// The first id equal to DefaultGroup supplies attack and energy. If none matches, both
		// labels keep their previous text.
		for (int i = 0; i < groupIDS.Length; i++)
		{
			if (groupIDS[i] == userInfo.DefaultGroup)
			{
				if (UICardMain.m_isZero)
				{
					Attack = 0;
					Energy = 0;
				}
				else
				{
					Attack = UserData.Instance.CardGroup.GetAttack(groupIDS[i]);
					Energy = UserData.Instance.CardGroup.GetEnergy(groupIDS[i]);
				}
				
				break;
			}
		}
		var passPort = LitJson.JsonMapper.ToObject(PlayerPrefs.GetString("PassPort"));
		ServerName = (string)passPort["GS_DESC"];
	}
	
	public string HeroName
	{
		set
		{
			m_uilabHeroName.text = value;
		}
	}
	
	public int ExpNum
	{
		set
		{
			m_uilabExpNum.text = value.ToString();
		}
	}
	
	public float ExpVal
	{
		set
		{
			// fillAmount takes a fraction from 0 to 1, as computed from the experience values.
			m_uisprExpRed.fillAmount =  value;
		}
	}
	
	public int Hp
	{
		set
		{
			m_uilabHP.text = value.ToString();
		}
	}
	
	public string Cost
	{
		set
		{
			m_uilabCost.text = value;
		}
	}
	
	void UpdateGroupId(string id)
	{
		// Group "D" shows "DF" when the current language lowercases to "en". Otherwise it shows
		// the localized "DefineCardName" string.
		if (id == "D")
		{
			if(Singleton<LanguageSystem>.Instance.CurrentLanguage.ToLower() == "en")
			{
				m_uilabGroupID.text = "DF";
			}
			else
			{
				m_uilabGroupID.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("DefineCardName");
			}
		}
		else
		{
			m_uilabGroupID.text = id;
		}
	}
	
	public int GroupID
	{
		set
		{
            // When a war group exists, value 1 labels the war group and other numbers shift down
            // by one, so value 3 fills the format with "2". Without a war group, the value is
            // shown as it is.
            if (UserData.Instance.CardGroup.WarGroupid != "0")
            {
                if (value == 1)
                {
                    string groupName = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("势力战卡组");
                    this.m_uilabGroupID.text = groupName;
                }
                else
                {
                    string format = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组");
                    this.m_uilabGroupID.text = Common.FillString(format, (value - 1).ToString());
                }
            }
            else
            {
                string format = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组");
                this.m_uilabGroupID.text = Common.FillString(format, value.ToString());
            }
			
		}
	}
	
	public int Attack
	{
		set
		{
			m_uilabAck.text = value.ToString();
		}
	}
	
	public int Energy
	{
		set
		{
			m_uilabEnergy.text = value.ToString();
		}
	}
	
	public int Level
	{
		set
		{
			m_uilabLevel.text = value.ToString();
		}
	}
	
	public string ServerName
	{
		set
		{
			m_uilabServerName.text = value;
		}
	}
	
	public void HeadTexID(string id, int sex)
	{
        // The head image loads asynchronously and is assigned in the callback. If the asset is not
        // a Texture, the texture becomes null.
        ResourceSystem.Load(Common.GetCardHeadPath(id, sex.ToString()), delegate(UnityEngine.Object asset)
        {
            m_uitexHeadImg.mainTexture = asset as Texture;
        });		
	}
	
	void OnApplicationPause(bool pause)
	{
		// Only logs the pause state; no data is saved here.
		DebugLog.Log("OnApplicationPause = " + pause);
	}
}
