/*
 * Shows one player's stage record from JSON fields: nickname, level and replay URL. It trims its
 * star icons to the given count. A click opens the battle layer and replays the record from the
 * stored URL.
 */
using UnityEngine;
using LitJson;

public class ButtonStageRecord : MonoBehaviour
{
    public UILabel m_pobjName;
    public UILabel m_pobjLevel;
    public GameObject[] m_pobjStars;
    private string m_strUrl;

    public void Init(JsonData data, int starCount)
    {
        m_pobjName.text = data["NickName"].ToString();
        m_pobjLevel.text = "LV." + data["Level"].ToString();

        m_strUrl = data["Url"].ToString();

        // Clamps the count, then destroys icons from the end down to it; for example, 5 icons and
        // a count of 2 removes indices 4, 3 and 2.
        if (starCount > m_pobjStars.Length)
        {
            starCount = m_pobjStars.Length;
        }
        for (int i = m_pobjStars.Length - 1; i >= starCount; i--)
        {
            Destroy(m_pobjStars[i]);
        }
    }

    void OnClick()
    {
       UISystem.Instance.CreateLayer("Battle/BattleGround", delegate(GameObject layer) 
       {
           BattleGround battle = layer.GetComponent<BattleGround>();
           battle.StartStageRecord(m_strUrl, null);
       });
    }
}
