using UnityEngine;

/// <summary>
/// One row of the world boss's rewards: what is given (a card's head and name, or a coin or
/// magic-stone icon and the amount) and for what (a rank, or a range of honour).
/// </summary>
public class HonorAwardElement : MonoBehaviour
{
    public enum AwardType
    {
        Card,
        Coins,
        Magic,
    }

    public enum RankType
    {
        RankAwards,
        HonorAwards,
    }

    public UITexture m_texHead;
    public UISprite m_spriteIcon;
    public UILabel m_labelAwardNum;
    public UISprite m_spriteRankType;
    public UILabel m_labelRankNum;

    /// <summary>The head of a card, or a player's head by avatar and sex.</summary>
    public void SetTexHead(string avatar, string sex)
    {
        ResourceSystem.Load(Common.GetCardHeadPath(avatar, sex), delegate(Object asset)
        {
            m_texHead.mainTexture = asset as Texture;
        });
    }

    /// <summary>A card shows its head; coins and magic stones show their icon instead.</summary>
    public void SetAwardType(AwardType type)
    {
        m_texHead.gameObject.SetActive(type == AwardType.Card);
        m_spriteIcon.gameObject.SetActive(type != AwardType.Card);
        m_spriteIcon.spriteName = type == AwardType.Coins ? "icon_coin_2" : "icon_crash3";
    }

    public void SetAwardNum(string num)
    {
        m_labelAwardNum.text = num;
    }

    public void SetRankType(RankType type)
    {
        m_spriteRankType.spriteName = type == RankType.RankAwards ? "rank" : "honor";
    }

    public void SetRankNum(string num)
    {
        m_labelRankNum.text = num;
    }
}
