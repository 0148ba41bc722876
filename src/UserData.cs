using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The client's cache of the logged-in player: profile, map progress, cards, runes, decks, legion,
/// friends and thieves, and the session flags of the screens. Each Request* method asks the game
/// server, keeps the reply here and hands it to every open screen by name (OnGetUserInfo,
/// OnGetUserCards, ...), the failures too, so the screen that asked can step back.
/// </summary>
public class UserData : Singleton<UserData>
{
    /// <summary>Cool-downs that can be bought off with cash.</summary>
    public enum ECoolTimeType
    {
        BossTime,
    }

    /// <summary>The profile (user.php?do=GetUserinfo); null before the first reply.</summary>
    public UserInfo Info;

    /// <summary>The player's legion membership (legion.php?do=GetUserLegion): LegionId, LegionName,
    /// StrengExpAdd, Duty (1 leader); null outside a legion or before the reply.</summary>
    public UserLegion Legion;

    /// <summary>The legion screen's data (legion.php?do=GetLegions): MyLegion {Name, LegionLevel,
    /// Resources, MemberCount, Notice, Force, Emblem, NextLevelResoures, AddCountryWarBtnShow ...}.</summary>
    public UserLegion Legions;

    /// <summary>All owned cards (card.php?do=GetUserCards); null before RequestUserCards.</summary>
    public UserCards Cards;

    /// <summary>All owned runes (rune.php?do=GetUserRunes, fetched with the cards); null before.</summary>
    public UserRunes Runes;

    /// <summary>The decks (card.php?do=GetCardGroup / GetNewCardGroup); null before.</summary>
    public UserCardGroup CardGroup;

    /// <summary>The friend list (friend.php?do=GetFriends); null before RequestFriends.</summary>
    public UserFriends Friends;

    /// <summary>The thieves on the player (user.php?do=GetThieves, fetched after each user info).</summary>
    public ThievesInfo Thieves;

    /// <summary>The locked cards (Lock 1 in the card list): user card id → the card's JSON.</summary>
    public Dictionary<string, object> cardLockList = new Dictionary<string, object>();

    /// <summary>Downloaded pictures (activity banners) by name, kept for the session.</summary>
    public Dictionary<string, Texture> m_objTextureData = new Dictionary<string, Texture>();

    // Session flags the screens set and read.
    public int ShowMenuVip;
    public int ShowVipDetailInRecharge;
    public bool ShowReport;
    /// <summary>The advert is shown once a session.</summary>
    public bool ShowAD = true;
    public int FirstTime;
    public bool GuideBulid1Start;
    public bool GuideBulid2Start;
    public bool GuideBuild11Start;
    public bool GuideFinish;
    public string TowerName;
    /// <summary>The level at which the deck screen last showed its slots (it plays the unlock
    /// effect when the level grew); set to the level of the first user info.</summary>
    public int m_n32TagLevel_Card;
    public bool logOut;

    UserStages m_objStages;
    bool m_bLegionRequested;

    /// <summary>
    /// The map progress, from the user info's "UserMapStages" list ({MapStageDetailId, MapStageId,
    /// FinishedStage, CounterAttackTime} each; none when absent). Built on first use and again after
    /// a user info that changed; null before the first user info.
    /// </summary>
    public UserStages Stages
    {
        get
        {
            if (m_objStages == null && Info != null)
            {
                JsonData stages = Info.m_pobjData["UserMapStages"];
                m_objStages = new UserStages(stages != null ? stages : new JsonData(JsonType.Array));
            }
            return m_objStages;
        }
    }

    /// <summary>
    /// Reloads the profile. The first time, the legion membership is loaded before the reply is
    /// handed on, so the header sees both at once. The reply goes to the screens as OnGetUserInfo;
    /// when the profile differs from the cached one, OnUpdateUserInfo follows (UserInfo.Broadcast).
    /// Then the thieves are fetched (OnGetThieves).
    /// </summary>
    public void RequestUserInfo()
    {
        HttpClient.Instance.Request("user.php?do=GetUserinfo", null, OnUserInfo);
    }

    void OnUserInfo(Response res)
    {
        if (!res.Success)
        {
            HandOnUserInfo(res);
            return;
        }
        if (m_bLegionRequested)
        {
            SetUserInfo(res.Data);
            HandOnUserInfo(res);
            RequestThieves();
            return;
        }
        LoadLegion(false, delegate()
        {
            SetUserInfo(res.Data);
            HandOnUserInfo(res);
            RequestThieves();
        });
    }

    void HandOnUserInfo(Response res)
    {
        UISystem.Instance.BroadcastMessage("OnGetUserInfo", res);
        if (Info != null)
        {
            Info.Broadcast();
        }
    }

    /// <summary>
    /// Keeps the cached UserInfo when the reply is the same, so its dirty flag tells whether the
    /// profile changed; otherwise a new one (dirty) takes its place, keeping the values held only
    /// in memory.
    /// </summary>
    void SetUserInfo(JsonData data)
    {
        if (Info == null)
        {
            Info = new UserInfo(data);
            int level;
            if (data["Level"] != null && int.TryParse(data["Level"].ToString(), out level))
            {
                m_n32TagLevel_Card = level;
            }
            // The tutorials of the player who just logged in, from the progress in his user info.
            GuideSystem.Instance.Clear();
            GuideSystem.Instance.InitGuideData();
        }
        else if (Info.m_pobjData.ToJson() != data.ToJson())
        {
            UserInfo info = new UserInfo(data);
            info.AchieveGuidStep = Info.AchieveGuidStep;
            info.starFiveCardMaxNum = Info.starFiveCardMaxNum;
            info.starFiveCardNum = Info.starFiveCardNum;
            Info = info;
        }
        else
        {
            return;
        }
        m_objStages = null;
    }

    void RequestThieves()
    {
        HttpClient.Instance.Request("user.php?do=GetThieves", null, delegate(Response res)
        {
            if (res.Success)
            {
                Thieves = new ThievesInfo(res.Data);
            }
            UISystem.Instance.BroadcastMessage("OnGetThieves", res);
        });
    }

    /// <summary>
    /// Loads all owned cards, then all owned runes; the screens get OnGetUserCards once both are
    /// in (with the reply that failed, if one did).
    /// </summary>
    public void RequestUserCards()
    {
        HttpClient.Instance.Request("card.php?do=GetUserCards", null, delegate(Response cards)
        {
            if (!cards.Success)
            {
                UISystem.Instance.BroadcastMessage("OnGetUserCards", cards);
                return;
            }
            Cards = new UserCards(cards.Data["Cards"]);
            SetCardLocks(cards.Data["Cards"]);
            HttpClient.Instance.Request("rune.php?do=GetUserRunes", null, delegate(Response runes)
            {
                if (runes.Success)
                {
                    Runes = new UserRunes(runes.Data["Runes"]);
                }
                UISystem.Instance.BroadcastMessage("OnGetUserCards", runes.Success ? cards : runes);
            });
        });
    }

    void SetCardLocks(JsonData cards)
    {
        cardLockList.Clear();
        int count = cards == null ? 0 : cards.Count;
        for (int i = 0; i < count; i++)
        {
            if (cards[i]["Lock"] && cards[i]["UserCardId"] != null)
            {
                cardLockList[cards[i]["UserCardId"].ToString()] = cards[i];
            }
        }
    }

    /// <summary>Loads the decks; the screens get OnGetUserCardGroup.</summary>
    public void RequestUserCardGroup()
    {
        RequestCardGroup("card.php?do=GetCardGroup", "OnGetUserCardGroup");
    }

    /// <summary>Loads the decks with the deck-slot data (legionWarGroupId, RmbGroupNum,
    /// RmbGroupCash, defenceGroupid); the screens get OnGetUserNewCardGroup.</summary>
    public void RequestUserNewCardGroup()
    {
        RequestCardGroup("card.php?do=GetNewCardGroup", "OnGetUserNewCardGroup");
    }

    void RequestCardGroup(string path, string message)
    {
        HttpClient.Instance.Request(path, null, delegate(Response res)
        {
            if (res.Success)
            {
                CardGroup = new UserCardGroup(res.Data);
            }
            UISystem.Instance.BroadcastMessage(message, res);
        });
    }

    /// <summary>
    /// Loads the player's legion membership (OnGetLegion). A reply without a LegionId (or 0) means
    /// no legion. When the membership or duty changed, the screens get OnUpdateUserInfo, as the
    /// header's legion-application badge depends on it.
    /// </summary>
    public void RequestLegion()
    {
        LoadLegion(true, null);
    }

    void LoadLegion(bool announce, Callback then)
    {
        m_bLegionRequested = true;
        HttpClient.Instance.Request("legion.php?do=GetUserLegion", null, delegate(Response res)
        {
            if (res.Success)
            {
                string before = Legion == null ? null : Legion.m_pobjData.ToJson();
                JsonData id = res.Data["LegionId"];
                Legion = id != null && id.ToString() != "0" && id.ToString() != "" ? new UserLegion(res.Data) : null;
                string after = Legion == null ? null : Legion.m_pobjData.ToJson();
                if (announce && before != after && Info != null)
                {
                    UISystem.Instance.BroadcastMessage("OnUpdateUserInfo");
                }
            }
            UISystem.Instance.BroadcastMessage("OnGetLegion", res);
            if (then != null)
            {
                then();
            }
        });
    }

    /// <summary>Loads the legion screen's data into Legions (OnGetLegionList).</summary>
    public void RequestLegionList()
    {
        HttpClient.Instance.Request("legion.php?do=GetLegions", null, delegate(Response res)
        {
            if (res.Success)
            {
                Legions = new UserLegion(res.Data);
            }
            UISystem.Instance.BroadcastMessage("OnGetLegionList", res);
        });
    }

    /// <summary>Loads the friend list (OnGetFriends), for the friend list screen (friendList).</summary>
    public void RequestFriends()
    {
        HttpClient.Instance.Request("friend.php?do=GetFriends", null, delegate(Response res)
        {
            if (res.Success)
            {
                Friends = new UserFriends(res.Data);
            }
            UISystem.Instance.BroadcastMessage("OnGetFriends", res);
        });
    }

    /// <summary>
    /// Buys off a cool-down that has `time` seconds left (the server sets the price); BossTime is
    /// the only kind. The reply's Cash, when given, becomes the player's cash; the screens get the
    /// reply (OnBuyBossTime).
    /// </summary>
    public void RequestBuyTime(ECoolTimeType type, int time)
    {
        WWWForm form = new WWWForm();
        form.AddField("Time", time);
        HttpClient.Instance.Request("boss.php?do=BuyTime", form, delegate(Response res)
        {
            int cash;
            if (res.Success && Info != null && res.Data["Cash"] != null && int.TryParse(res.Data["Cash"].ToString(), out cash))
            {
                Info.Cash = cash;
                Info.Broadcast();
            }
            UISystem.Instance.BroadcastMessage("OnBuyBossTime", res);
        });
    }

    /// <summary>Applies an evolution (or its undoing) to the cached card, in the card list and in the decks.</summary>
    public void UpdateCardEvolve(string userCardId, int evolution, int skillId, int washTime)
    {
        UserCardInfo[] copies =
        {
            Cards == null ? null : Cards.GetUserCardInfo(userCardId),
            CardGroup == null ? null : CardGroup.GetUserCardInfo(userCardId),
        };
        foreach (UserCardInfo card in copies)
        {
            if (card != null)
            {
                card.Evolution = evolution;
                card.SkillNew = skillId;
                card.WashTime = washTime;
            }
        }
    }

    /// <summary>Keeps a downloaded picture under its name (a later one replaces it).</summary>
    public void AddTexture(string name, Texture2D texture)
    {
        m_objTextureData[name] = texture;
    }

    /// <summary>Drops everything cached and resets the flags, as at a new login.</summary>
    public void Clear()
    {
        Info = null;
        m_objStages = null;
        Legion = null;
        Legions = null;
        Cards = null;
        Runes = null;
        CardGroup = null;
        Friends = null;
        Thieves = null;
        cardLockList.Clear();
        m_objTextureData.Clear();
        m_bLegionRequested = false;
        ShowMenuVip = 0;
        ShowVipDetailInRecharge = 0;
        ShowReport = false;
        ShowAD = true;
        FirstTime = 0;
        GuideBulid1Start = false;
        GuideBulid2Start = false;
        GuideBuild11Start = false;
        GuideFinish = false;
        TowerName = null;
        m_n32TagLevel_Card = 0;
    }
}
