using UnityEngine;

/// <summary>
/// Friend detail screen ("Society/friend/FriendDetailInterface"): the friend's head, name, level,
/// win rate and rank.
/// </summary>
public class FriendDetailInfo : MonoBehaviour
{
    public UITexture m_objHeaderPic;
    public UILabel m_objName;
    public UILabel m_objLevel;
    public UILabel m_objWinRate;
    public UILabel m_objRank;

    /// <summary>obj: the friend list screen the row belongs to; id: the friend's uid.</summary>
    public void Init(GameObject obj, string id)
    {
        Friend friend = UserData.Instance.Friends.GetFriend(id);
        m_objName.text = friend.Name;
        m_objLevel.text = "Level " + friend.Level;
        m_objWinRate.text = friend.WinRate + "%";
        m_objRank.text = friend.Rank == 0 ? "-" : friend.Rank.ToString();
        ResourceSystem.Load(Common.GetCardHeadPath(friend.Avatar, friend.Sex), delegate(Object asset)
        {
            m_objHeaderPic.mainTexture = asset as Texture;
        });
    }

    void OnClickBack()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
