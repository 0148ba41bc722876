/*
 * Fills a rune tooltip from the rune database entry for an id and level: property icon and text,
 * name, stars, level sprite, condition, experience progress, the image, and the skill for the
 * current level. setRuneID drives the fill and calls setCardSkill. For levels 0 to 4, setCardSkill
 * picks the one LockSkill field matching the level and, for each id in it, adds an icon and
 * rewrites the outer skill labels. When a field holds several ids, the outer labels therefore end
 * up showing the last id that has skill data.
 */
using UnityEngine;

public class TipRuneMsg : MonoBehaviour {
	public float m_f32Height = 46.0f;
	public UILabel  m_labName;
	public StarNumManager m_StarNumManager;
	public UITexture m_uitexRuneTex;
	public UILabel m_labelLevel;
	public UISprite m_property;

	public GameObject m_Skills;
	public GameObject m_SkillElement;

	public UILabel m_labeOutCondition;
	public UILabel m_labeOutExpNum;
	public UILabel m_labeOutLevel;
	public UILabel m_labeOutRuneName;
	public StringIDLabel m_labeOutRuneProperty;
	public UILabel m_labeOutSkillName;
	public UILabel m_labeOutSkillTxt;
	public UISprite m_uisprExpRed;
	public GameObject m_ExpFrame;
	public StringIDLabel m_Stxt1;
	public StringIDLabel m_Stxt2;
    private int m_n32SkillNum = 0;
	private string m_n32ID;
	public UISprite m_Level1;

	private void Awake()
	{
        // Fixed wrap width for the two long outer texts, set once before any content is assigned.
        m_labeOutSkillTxt.lineWidth = 447;
		m_labeOutCondition.lineWidth = 447;
		m_Stxt1.stringID = "种族:";
		m_Stxt2.stringID = "发动条件";
	}

	public void setRuneID(string id,int level,int exp)
	{
		RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(id);
		// The id is stored before the null check, so it is kept even when the rune is not found
		// and nothing else changes.
		m_n32ID = id;
		if (runeInfo == null)
		{
			return;
		}
		m_property.spriteName = "rune" + runeInfo.Property;
		m_labName.text = runeInfo.RuneName;
		m_labelLevel.text = level.ToString();
		
		m_labelLevel.gameObject.SetActive(false);
		// A single sprite shows the level, so only levels 0–9 have a matching digit name.
		m_Level1.spriteName = "num_" + level;
		m_StarNumManager.setStarNum(runeInfo.Star);
		
		setCardSkill(id,level);

		m_labeOutCondition.text = runeInfo.Condition;
		string RuneProperty = "g_qua";
        switch(runeInfo.Property)
		{
			case "1":
				RuneProperty = "g_qua";
				break;
			case "2":
				RuneProperty = "w_qua";
				break;
			case "3":
				RuneProperty = "wi_qua";
				break;
			case "4":
				RuneProperty = "f_qua";
				break;
		}
		m_labeOutRuneProperty.stringID = RuneProperty;

		// Max is reached one level earlier than on the card panel: the bar is full from level
		// m_cn32MaxLevel - 1. Below that, progress is exp minus ExpArray[level] over the gap to
		// ExpArray[level+1], computed as on the card panel.
		if( level + 1 >= RuneInfo.m_cn32MaxLevel )
		{
			m_labeOutExpNum.text = "max";
			m_uisprExpRed.fillAmount = 1.0f;
		}else{	
			m_labeOutExpNum.text = (exp - runeInfo.ExpArray[level] ).ToString() + "/" + ( runeInfo.ExpArray[level+1] - runeInfo.ExpArray[level] ).ToString();
			m_uisprExpRed.fillAmount =  (exp - runeInfo.ExpArray[level] ) *1.0f / (runeInfo.ExpArray[level+1] - runeInfo.ExpArray[level] );
		}

        ResourceSystem.Load(Common.GetRuneIconPath(runeInfo.RuneId), delegate(UnityEngine.Object asset)
        {
            if (m_uitexRuneTex == null) {return;}
            m_uitexRuneTex.mainTexture = asset as Texture;
        });
}

	void OnApplicationPause(bool pause)
    {
		DebugLog.Log("OnApplicationPause = " + pause);
		if (pause) {
			return;
		}
    }

    public void showExp(bool bShow)
    {
        m_ExpFrame.SetActive(bShow);
        m_labeOutExpNum.gameObject.SetActive(bShow);
    }
	
	/// <summary>
	/// Maps property "1"–"4" to sprites "rune2"–"rune5"; any other value leaves the sprite as it
	/// was.
	/// </summary>
	private void setProperty(string property)
	{
		switch (property)
		{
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
	
	/// <summary>
	/// As on the card panel, old icons are cleared and m_n32SkillNum is reset, so each call
	/// places its icons from the first position.
	/// </summary>
	private void setCardSkill(string id, int level)
	{
		RuneInfo runeInfo = Singleton<RuneDataBase>.Instance.GetRuneForID(id);
		for(int i =0;i < m_Skills.transform.childCount ;i++)
		{
			Destroy(m_Skills.transform.GetChild(i).gameObject);
		}
		m_Skills.transform.DetachChildren();
		m_n32SkillNum = 0;
		string[] strMsg = null;

		// Only the field matching the exact level is used. A level outside 0–4 leaves no icons,
		// and the outer skill labels keep their earlier text.
		if( level == 0 &&! string.IsNullOrEmpty(runeInfo.LockSkill1))
		{
			strMsg = runeInfo.LockSkill1.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addSkillIcon(strMsg[i]);
			   setOutside(runeInfo,strMsg[i],level);
			}
		}
		if(  level == 1 && ! string.IsNullOrEmpty(runeInfo.LockSkill2))
		{
			strMsg = runeInfo.LockSkill2.Split('_');
			for(int i = 0 ; i < strMsg.Length ; i++)
			{
			   addSkillIcon(strMsg[i]);
			   setOutside(runeInfo,strMsg[i],level);
			}
		}
		
		if( level == 2 && ! string.IsNullOrEmpty(runeInfo.LockSkill3))
		{
				strMsg = runeInfo.LockSkill3.Split('_');
				for(int i = 0 ; i < strMsg.Length ; i++)
				{
			   		addSkillIcon(strMsg[i]);
					setOutside(runeInfo,strMsg[i],level);
				}
		}

		if(  level == 3 && ! string.IsNullOrEmpty(runeInfo.LockSkill4))
		{
				strMsg = runeInfo.LockSkill4.Split('_');
				for(int i = 0 ; i < strMsg.Length ; i++)
				{
					addSkillIcon(strMsg[i]);
		            setOutside(runeInfo,strMsg[i],level);
				}
		}
			
		if( level == 4 && ! string.IsNullOrEmpty(runeInfo.LockSkill5))
		{
				strMsg = runeInfo.LockSkill5.Split('_');
				for(int i = 0 ; i < strMsg.Length ; i++)
				{
					addSkillIcon(strMsg[i]);
					setOutside(runeInfo,strMsg[i],level);
				}
		}
	}

	/// <summary>
	/// Same as the card panel's icon placement, with a 46-unit step taken from m_f32Height.
	/// </summary>
	private void addSkillIcon(string id)
	{
		SkillData skillData = Singleton<SkillDataBase>.Instance.GetSkillData(id);
		if (skillData != null)
		{
			GameObject tip = Instantiate(m_SkillElement) as GameObject;
			tip.transform.parent = m_Skills.transform;
			tip.transform.localPosition = new Vector3(-20,m_f32Height * m_n32SkillNum ,0);
			tip.transform.localScale = Vector3.one;
			CardSkillElement tipScript = tip.GetComponent<CardSkillElement>();
			tipScript.setSkill(skillData.Name, skillData.SkillCategory);
			m_n32SkillNum++;
		}
	}
	
	/// <summary>
	/// Overwrites all four outer labels. An id with no skill data leaves the labels from the
	/// earlier call in place.
	/// </summary>
	private void setOutside(RuneInfo info, string id, int level)
	{
		SkillData skillData = Singleton<SkillDataBase>.Instance.GetSkillData(id);
		if (skillData != null)
		{
			m_labeOutRuneName.text = info.RuneName;
			m_labeOutSkillName.text = skillData.Name;
			m_labeOutSkillTxt.text = skillData.Desc;
			m_labeOutLevel.text = level.ToString();
		}
	}

}
