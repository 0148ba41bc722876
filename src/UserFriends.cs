using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's friends, from friend.php?do=GetFriends: {Friends: [Friend...]}.
/// </summary>
public class UserFriends
{
    List<Friend> m_listFriends = new List<Friend>();
    Dictionary<string, Friend> m_objFriends = new Dictionary<string, Friend>();

    public UserFriends(JsonData data)
    {
        JsonData friends = data == null ? null : data["Friends"];
        int count = friends == null ? 0 : friends.Count;
        for (int i = 0; i < count; i++)
        {
            Friend friend = new Friend(friends[i]);
            m_listFriends.Add(friend);
            m_objFriends[friend.Uid] = friend;
        }
    }

    /// <summary>How many friends the player has.</summary>
    public int FriendCnt
    {
        get
        {
            return m_listFriends.Count;
        }
    }

    /// <summary>The friend of that uid; null when there is none.</summary>
    public Friend GetFriend(string uid)
    {
        Friend friend;
        if (uid != null && m_objFriends.TryGetValue(uid, out friend))
        {
            return friend;
        }
        return null;
    }
}
