/*
 * Sets up one level button of a stage by comparing its level index with the player's star count.
 * SetLevel must run before Init, because Init reads the stored index to fetch the level data.
 */
using UnityEngine;

public class ButtonBattle : MonoBehaviour {

    public UISprite m_pobjBackground;
    public UISprite m_pobjFinish;
    public UISprite m_pobjExtra;
    public UILabel m_pobjOption;

    int m_n32Level;
    
	public ButtonBattle() {}

	public void SetLevel(int n32Level)
	{
		m_n32Level = n32Level;
	}
	
	public void Init(MapDataBase.StageData stageData, int n32Star)
    {
        MapDataBase.Level kLevel = stageData.GetLevel(m_n32Level);
		
        // Example with 2 stars: level 1 has more stars than its index and loses the extra marker,
        // while level 2 keeps it only if FirstBlood is set.
        if ( !kLevel.FirstBlood || n32Star > m_n32Level)
		{
			Destroy(m_pobjExtra.gameObject);
		}

        if (n32Star <= m_n32Level)
        {
            Destroy(m_pobjFinish.gameObject);
        }
        if (n32Star < m_n32Level)
        {
            m_pobjBackground.spriteName = "23";
        }

        // Only the level equal to the star count accepts clicks.
        if (n32Star == m_n32Level)
        {
            collider.enabled = true;
        }
        else
        {
            collider.enabled = false;
        }
        m_pobjOption.text = kLevel.AchievementText;
        Debug.Log(kLevel.AchievementText + "==================" + m_pobjOption.text);      
    }
}
