using UnityEngine;

/// <summary>
/// One row of the world boss's honour ranking: the player's rank, head, name, level and honour.
/// </summary>
public class RankingElement : MonoBehaviour
{
    public UILabel m_labelRank;
    public UITexture m_texHead;
    public UILabel m_labelName;
    public UILabel m_labelLevel;
    public UILabel m_labelHonor;

    public void SetRank(RankUser user)
    {
        m_labelRank.text = user.Rank.ToString();
        ResourceSystem.Load(Common.GetCardHeadPath(user.Avatar, user.Sex), delegate(Object asset)
        {
            m_texHead.mainTexture = asset as Texture;
        });
        m_labelName.text = user.Name;
        m_labelLevel.text = "Level." + user.Level;
        m_labelHonor.text = user.Honor.ToString();
    }
}
