/*
 * Sets the text key of the child StringIDLabel in response to the OnGUICardRace and
 * OnGUIRuneProperty messages. Each maps an enum value to a fixed key. Values not listed keep the
 * default "all_races" or "all_qua", and nothing happens when Awake found no label.
 */
using UnityEngine;

public class UIRacePropertyTxt : MonoBehaviour
{

	StringIDLabel m_txt;
	// Use this for initialization
	void Awake()
	{
		m_txt = GetComponentInChildren<StringIDLabel>() ;
	}

	/// <summary>
	/// Each message handler rewrites the same label, so whichever message arrives last decides the
	/// text.
	/// </summary>
	void OnGUICardRace(Common.UICardRace type)
	{
		if (m_txt == null)
		{
			return;
		}
		string id = "all_races";
		switch (type)
		{
		case Common.UICardRace.KingdomRace:
			id = "kindom";
			break;
		case Common.UICardRace.ForestRace:
			id = "senlin";
			break;
		case Common.UICardRace.HellRace:
			id = "hell";
			break;
		case Common.UICardRace.SavageRace:
			id = "manghuan";
			break;
            case Common.UICardRace.Special:
                id = "special_Race";
                break;
            case Common.UICardRace.food:
                id = "Race_Food";
                break;
            case Common.UICardRace.gold:
                id = "Race_Gold";
                break;
		}
		m_txt.stringID = id;
	}
	void OnGUIRuneProperty(Common.UIRuneProperty type)
	{
		if (m_txt == null)
		{
			return;
		}
		string id = "all_qua";
		switch (type)
		{
		case Common.UIRuneProperty.SoilProperty:
			id = "g_qua";
			break;
		case Common.UIRuneProperty.WaterProperty:
			id = "w_qua";
			break;
		case Common.UIRuneProperty.WindProperty:
			id = "wi_qua";
			break;
		case Common.UIRuneProperty.FireProperty:
			id = "f_qua";
			break;
		}
		m_txt.stringID = id;
	}
}
